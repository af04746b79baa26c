using System.Reflection;

namespace Honeywell.Application.Helper
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The short name of the assembly, e.g. "UnifyTool.Module.Report".
        /// </summary>
        public static string GetAssemblyName(this Assembly assembly)
        {
            return assembly.GetName().Name;
        }
    }
}
