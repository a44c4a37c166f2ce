// Replacement for the viewer library's document model (stand-in): an assembly (a group of entities) of a model.
namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// An assembly of a review model, with its own attribute values stored by attribute key.
    /// </summary>
    public class Assembly
    {
        private readonly AttributeValues mAttributeValues = new AttributeValues();

        /// <summary>
        /// Creates an assembly with no attribute values.
        /// </summary>
        public Assembly()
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
        /// Reads the value stored under <paramref name="key"/>. Returns false, with default(T), when no
        /// value is set or the value is not a <typeparamref name="T"/>.
        /// </summary>
        public bool GetAttribute<T>(string key, out T value)
        {
            return mAttributeValues.TryGet(key, out value);
        }
    }
}
