/*
 * Ordered list of conditions for one property or named rule, built fluently and evaluated on a
 * worker thread. ValidationScreen runs Validate and passes the outcome to the action set with
 * Finalize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Honeywell.Application.Validation
{
    public class ValidationRule
    {
        #region private members

        private List<ValidationCondition> _conditions = new List<ValidationCondition>();

        #endregion

        #region public properties

        public string PropertyName { get; set; }
        public bool ValidationOnUpdate { get; set; }
        public Action<bool> FinalAction { get; private set; } = b => { };

        #endregion
        
        public ValidationRule(string propertyName = null)
        {
            PropertyName = propertyName;
        }

        #region public methods

        /// <summary>
        /// Compiled once here; the message applies when the expression is true.
        /// </summary>
        public ValidationRule ErrorCondition(Expression<Func<bool>> condition, string errorMessage)
        {
            _conditions.Add(new ErrorValidationCondition
            {
                Condition = condition.Compile(), ErrorMessage = errorMessage
            });
            return this;
        }

        /// <summary>
        /// The message applies when the expression is false; for example, ValidCondition(() =&gt;
        /// Name != null, "Required") reports "Required" when Name is null.
        /// </summary>
        public ValidationRule ValidCondition(Expression<Func<bool>> condition, string errorMessage)
        {
            _conditions.Add(new ValidationCondition
            {
                Condition = condition.Compile(), ErrorMessage = errorMessage
            });
            return this;
        }

        public void Clear()
        {
            _conditions.Clear();
        }

        #endregion

        public Task<List<string>> Validate()
        {
            // Conditions run on a thread-pool thread through Task.Run, so they read view-model
            // state off the UI thread.
            return Task.Run(() =>
            {
                // SkipWhile followed by Take(1) keeps only the first failing condition in
                // insertion order, so the list holds zero or one message and later conditions are
                // not evaluated.
                var errors = new List<ValidationCondition>(_conditions.ToList()
                        .SkipWhile(c => !c.InError())
                        .Take(1)
                        .ToList()).Select(c => c.ErrorMessage)
                    .ToList();
                return errors;
            });
        }

        public void Finalize(Action<bool> action)
        {
            FinalAction = action;
        }
    }
}
