// Replacement for the viewer library's document model (stand-in): the attribute values of one object.
using System;
using System.Collections.Generic;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// The attribute values of one entity or assembly, stored by attribute key exactly as they were
    /// set (boxed as the type they were set with).
    /// </summary>
    internal sealed class AttributeValues
    {
        private readonly Dictionary<string, object> mValues = new Dictionary<string, object>(StringComparer.Ordinal);

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/>, replacing any earlier value.
        /// </summary>
        public void Set(string key, object value)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            mValues[key] = value;
        }

        /// <summary>
        /// True when a value is held under <paramref name="key"/> and is a <typeparamref name="T"/>
        /// (a null value counts for reference and nullable types). Otherwise false, with
        /// <paramref name="value"/> set to default(T).
        /// </summary>
        public bool TryGet<T>(string key, out T value)
        {
            object stored;
            if (key != null && mValues.TryGetValue(key, out stored))
            {
                if (stored is T)
                {
                    value = (T)stored;
                    return true;
                }
                if (stored == null && default(T) == null)
                {
                    value = default(T);
                    return true;
                }
            }
            value = default(T);
            return false;
        }
    }
}
