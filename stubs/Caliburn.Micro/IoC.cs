// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;

namespace Caliburn.Micro
{
    /// <summary>
    /// Static access to the container; the bootstrapper sets GetInstance.
    /// </summary>
    public static class IoC
    {
        public static Func<Type, string, object> GetInstance = (service, key) =>
            throw new InvalidOperationException("IoC is not initialized.");

        public static T Get<T>(string key = null)
        {
            return (T)GetInstance(typeof(T), key);
        }
    }
}
