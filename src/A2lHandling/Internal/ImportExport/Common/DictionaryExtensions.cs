using System.Collections.Generic;

namespace torneTec.SystemDesk.Components.VariableDescriptionServices.A2lHandling.Internal.ImportExport.Common
{
    /// <summary>
    /// Dictionary helpers of the A2L import and export.
    /// </summary>
    internal static class DictionaryExtensions
    {
        /// <summary>
        /// Adds a value to the list of values kept under the key; creates the list for a new key.
        /// </summary>
        internal static void Add<TKey, TValue>(this IDictionary<TKey, IList<TValue>> dictionary, TKey key, TValue value)
        {
            // Lists are created on first use, so a key is present only once it holds at least one
            // value.
            if (!dictionary.TryGetValue(key, out var values))
            {
                values = new List<TValue>();
                dictionary[key] = values;
            }

            values.Add(value);
        }

        /// <summary>
        /// Gets the value kept under the key, or the default value if there is none.
        /// </summary>
        internal static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            // For a missing key this returns default(TValue), which is null for reference types,
            // so a missing key looks the same as a stored null.
            return dictionary.TryGetValue(key, out var value) ? value : default;
        }
    }
}
