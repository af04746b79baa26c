using System;
using System.Diagnostics;

namespace Honeywell.Application.Interfaces
{
    /// <summary>
    /// Debug trace of one type: each line goes to the debug output under the type's full name.
    /// It lives here, beside the interfaces, because the shells that use it import this namespace.
    /// </summary>
    public class DebugLog
    {
        private readonly Type _type;

        public DebugLog(Type type)
        {
            _type = type;
        }

        /// <summary>
        /// Without arguments the text is written as it is; with arguments it is a format string.
        /// </summary>
        public void Info(string format, params object[] args)
        {
            Debug.WriteLine(args.Length == 0 ? format : string.Format(format, args), _type.FullName);
        }
    }
}
