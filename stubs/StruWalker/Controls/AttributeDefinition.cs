// Replacement for the viewer library's document model (stand-in): one attribute definition of a model.
using System;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// Describes one attribute that the model's entities and assemblies may carry: the key their
    /// values are stored under, the name shown to the user, the type of the values and whether it is
    /// a user attribute (one the user may edit in the viewer). Definitions are made by the model's
    /// Add*AttributeDefinition methods.
    /// </summary>
    public class AttributeDefinition
    {
        private readonly string mName;
        private readonly Type mDataType;
        private readonly bool mIsUserAttribute;
        private string mKey;

        /// <summary>
        /// The model that holds this definition and indexes it by its key.
        /// </summary>
        private readonly StruWalkerModel mOwner;

        internal AttributeDefinition(StruWalkerModel owner, string key, string name, Type dataType, bool isUserAttribute)
        {
            mOwner = owner;
            mKey = key;
            mName = name;
            mDataType = dataType;
            mIsUserAttribute = isUserAttribute;
        }

        /// <summary>
        /// The key that attribute values are stored and looked up under. Setting it re-indexes the
        /// definition in its model, so StruWalkerModel.GetAttributeDefinition finds it by the new key;
        /// a key already used by another definition of the model throws ArgumentException.
        /// Null means the definition has no key and cannot be found by key.
        /// </summary>
        public string Key
        {
            get { return mKey; }
            set
            {
                if (string.Equals(mKey, value, StringComparison.Ordinal))
                    return;
                if (mOwner != null)
                    mOwner.ChangeDefinitionKey(this, mKey, value);
                mKey = value;
            }
        }

        /// <summary>
        /// The type of the values held under this definition, e.g. typeof(string) or typeof(DateTime).
        /// </summary>
        public Type DataType
        {
            get { return mDataType; }
        }

        /// <summary>
        /// The display name; GetAttributeDefinitionByName looks definitions up by it.
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// True for a definition made by AddUserAttributeDefinition.
        /// </summary>
        internal bool IsUserAttribute
        {
            get { return mIsUserAttribute; }
        }
    }
}
