// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Caliburn.Micro
{
    /// <summary>
    /// A small container: entries are (service, key, handler); instances are built by
    /// constructor injection through the constructor with the most parameters.
    /// </summary>
    public class SimpleContainer
    {
        private readonly List<Entry> _entries = new List<Entry>();

        private class Entry
        {
            public Type Service;
            public string Key;
            public Func<SimpleContainer, object> Handler;
        }

        public void RegisterInstance(Type service, string key, object implementation)
        {
            RegisterHandler(service, key, container => implementation);
        }

        public void RegisterPerRequest(Type service, string key, Type implementation)
        {
            RegisterHandler(service, key, container => container.BuildInstance(implementation));
        }

        public void RegisterSingleton(Type service, string key, Type implementation)
        {
            object singleton = null;
            RegisterHandler(service, key, container => singleton ?? (singleton = container.BuildInstance(implementation)));
        }

        /// <summary>
        /// A second registration of the same service and key replaces the first.
        /// </summary>
        public void RegisterHandler(Type service, string key, Func<SimpleContainer, object> handler)
        {
            lock (_entries)
            {
                _entries.RemoveAll(e => e.Service == service && e.Key == key);
                _entries.Add(new Entry { Service = service, Key = key, Handler = handler });
            }
        }

        /// <summary>
        /// Removes the entries of the service under the key, or under any key when key is null.
        /// </summary>
        internal void UnregisterHandler(Type service, string key)
        {
            lock (_entries)
            {
                _entries.RemoveAll(e => e.Service == service && (key == null || e.Key == key));
            }
        }

        /// <summary>
        /// With a null key, an entry registered without a key wins, else any entry of the service;
        /// with a null service, the key alone decides. Unregistered gives null.
        /// </summary>
        public object GetInstance(Type service, string key)
        {
            Entry entry;
            lock (_entries)
            {
                if (service == null)
                    entry = _entries.FirstOrDefault(e => e.Key == key);
                else if (key == null)
                    entry = _entries.FirstOrDefault(e => e.Service == service && e.Key == null)
                            ?? _entries.FirstOrDefault(e => e.Service == service);
                else
                    entry = _entries.FirstOrDefault(e => e.Service == service && e.Key == key);
            }

            return entry?.Handler(this);
        }

        public IEnumerable<object> GetAllInstances(Type service)
        {
            List<Entry> entries;
            lock (_entries)
            {
                entries = _entries.Where(e => e.Service == service).ToList();
            }

            return entries.Select(e => e.Handler(this)).ToList();
        }

        /// <summary>
        /// Fills the writable interface-typed properties whose type is registered.
        /// </summary>
        public void BuildUp(object instance)
        {
            foreach (var property in instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.PropertyType.IsInterface || property.GetSetMethod() == null || property.GetIndexParameters().Length > 0)
                    continue;

                var value = GetInstance(property.PropertyType, null);
                if (value != null)
                    property.SetValue(instance, value, null);
            }
        }

        private object BuildInstance(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            var args = constructor == null
                ? new object[0]
                : constructor.GetParameters().Select(p => GetInstance(p.ParameterType, null)).ToArray();
            return ActivateInstance(type, args);
        }

        protected virtual object ActivateInstance(Type type, object[] args)
        {
            return args.Length > 0 ? Activator.CreateInstance(type, args) : Activator.CreateInstance(type);
        }
    }

    public static class SimpleContainerExtensions
    {
        public static SimpleContainer UnregisterHandler<TService>(this SimpleContainer container, string key = null)
        {
            container.UnregisterHandler(typeof(TService), key);
            return container;
        }
    }
}
