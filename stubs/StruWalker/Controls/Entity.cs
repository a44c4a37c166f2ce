// Replacement for the viewer library's document model (stand-in): an entity (a displayed object) of a model.
using System;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// An object of a review model, e.g. a part, bolt or weld, with its attribute values stored by
    /// attribute key.
    /// </summary>
    public class Entity
    {
        private readonly AttributeValues mAttributeValues = new AttributeValues();

        /// <summary>
        /// Creates an entity with no attribute values.
        /// </summary>
        public Entity()
        {
        }

        /// <summary>
        /// Stores <paramref name="value"/> under the attribute key <paramref name="key"/>, replacing any
        /// earlier value. The value is kept as the type it is given as.
        /// </summary>
        public void SetAttribute<T>(string key, T value)
        {
            mAttributeValues.Set(key, value);
        }

        /// <summary>
        /// Reads the value stored under the definition's Key. Returns false, with default(T), when no
        /// value is set or the value is not a <typeparamref name="T"/>.
        /// </summary>
        public bool GetAttribute<T>(AttributeDefinition definition, out T value)
        {
            if (definition == null)
                throw new ArgumentNullException("definition");
            return mAttributeValues.TryGet(definition.Key, out value);
        }
    }
}
