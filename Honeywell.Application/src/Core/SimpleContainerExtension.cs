/*
 * Routes every container construction through the bootstrapper's ActivateInstance. That method may
 * rewrite constructor arguments by ref or return an instance, and null falls back to normal
 * construction.
 */
using System;
using Caliburn.Micro;

namespace Honeywell.Application.Core
{
    public class SimpleContainerExtension : SimpleContainer
    {
        internal ApplicationBootstrapper Bootstrapper { get; set; }

        protected override object ActivateInstance(Type type, object[] args)
        {
            var instance = Bootstrapper.ActivateInstance(type, ref args);
            return instance ?? base.ActivateInstance(type, args);
        }
    }
}
