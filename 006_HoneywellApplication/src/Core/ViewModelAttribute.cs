using System;

namespace Honeywell.Application.Core
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class ViewModelAttribute : Attribute
    {
        public bool Singleton { get; set; }
    }
}
