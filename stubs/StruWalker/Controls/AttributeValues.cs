// Replacement for the viewer library's document model (stand-in): the attribute values of one object.
using System;
using System.Collections.Generic;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// The one value store of an entity, assembly or body: values keyed by attribute definition,
    /// boxed as the type they were set with. String keys are resolved through the model the object
    /// belongs to, so SetAttribute(key, …), GetAttribute(definition, …) and Attributes[definition]
    /// all reach the same values.
    /// </summary>
    internal sealed class AttributeValues
    {
        private readonly StruWalkerModel mModel;
        private readonly Dictionary<AttributeDefinition, object> mValues = new Dictionary<AttributeDefinition, object>();

        internal AttributeValues(StruWalkerModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            mModel = model;
        }

        internal Dictionary<AttributeDefinition, object> Values
        {
            get { return mValues; }
        }

        /// <summary>
        /// Stores <paramref name="value"/> under the model's definition keyed <paramref name="key"/>.
        /// A key the model does not define yet gets a definition (key and name <paramref name="key"/>,
        /// type T, or the value's own type when T is object).
        /// </summary>
        internal void Set<T>(string key, T value)
        {
            if (key == null)
                throw new ArgumentNullException("key");
            AttributeDefinition definition = mModel.GetAttributeDefinition(key);
            if (definition == null)
            {
                Type type = typeof(T) == typeof(object) && value != null ? value.GetType() : typeof(T);
                definition = mModel.AddAttributeDefinition(key, type);
            }
            mValues[definition] = value;
        }

        /// <summary>
        /// Reads the value under the model's definition keyed <paramref name="key"/>; false when
        /// the model has no such definition.
        /// </summary>
        internal bool TryGet<T>(string key, out T value)
        {
            AttributeDefinition definition = key == null ? null : mModel.GetAttributeDefinition(key);
            if (definition == null)
            {
                value = default(T);
                return false;
            }
            return TryGet(definition, out value);
        }

        /// <summary>
        /// True when a value is held under <paramref name="definition"/> and is a
        /// <typeparamref name="T"/> (a null value counts for reference and nullable types).
        /// Otherwise false, with <paramref name="value"/> set to default(T).
        /// </summary>
        internal bool TryGet<T>(AttributeDefinition definition, out T value)
        {
            if (definition == null)
                throw new ArgumentNullException("definition");
            object stored;
            if (mValues.TryGetValue(definition, out stored))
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
