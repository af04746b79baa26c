// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System.Collections.Generic;
using System.Reflection;

namespace Caliburn.Micro
{
    /// <summary>
    /// The assemblies searched for views; the bootstrapper fills it from SelectAssemblies.
    /// </summary>
    public static class AssemblySource
    {
        public static readonly List<Assembly> Instance = new List<Assembly>();
    }
}
