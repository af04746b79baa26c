/*
 * Adds a string-to-bool entry to a dictionary only when its key is not already there.
 */
namespace UnifyTool.Module.Configuration.ViewModels
{
    using System.Collections.Generic;

    /// <summary>
    ///  扩展字典
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// 添加
        /// </summary>
        public static bool AddSafe(this Dictionary<string, bool> dictionary, string key, bool value)
        {
            // A duplicate key keeps its existing value, so Add never throws ArgumentException for
            // it.
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }

            return false;
        }
    }
}
