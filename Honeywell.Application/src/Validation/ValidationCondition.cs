/*
 * One check with its message: ValidationCondition is in error when Condition returns false,
 * ErrorValidationCondition when it returns true.
 */
using System;
using Caliburn.Micro;

namespace Honeywell.Application.Validation
{
    public class ErrorValidationCondition : ValidationCondition
    {
        public override bool InError()
        {
            return Condition();
        }
    }

    public class ValidationCondition
    {
        public string ErrorMessage { get; set; }
        public Func<bool> Condition { get; set; }

        public virtual bool InError()
        {
            return !Condition();
        }
    }
}
