/*
 * Marks a class or struct for registration by the bootstrapper's type scan. Singleton picks one
 * shared instance over a new instance per request, and defaults to false.
 */
using System;

namespace Honeywell.Application.Core
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public class ViewModelAttribute : Attribute
    {
        public bool Singleton { get; set; }

        public ViewModelAttribute()
        {
        }

        public ViewModelAttribute(bool singleton)
        {
            Singleton = singleton;
        }

        /// <summary>
        /// Names the view of the view model; the view is found by the name convention all the same.
        /// </summary>
        public ViewModelAttribute(Type viewType)
        {
        }
    }
}
