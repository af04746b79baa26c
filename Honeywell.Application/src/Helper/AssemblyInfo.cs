using System;
using System.Reflection;

namespace Honeywell.Application.Helper
{
    /// <summary>
    /// Attributes of the assembly that holds a type.
    /// </summary>
    public class AssemblyInfo
    {
        private readonly Assembly _assembly;

        public AssemblyInfo(Type type)
        {
            _assembly = type.Assembly;
        }

        /// <summary>
        /// The AssemblyProduct attribute.
        /// </summary>
        public string Product => _assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
    }
}
