// Replacement for the viewer library's document model (stand-in): one model of a review document.
using System;
using System.Collections.Generic;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// One model of a review document. It holds the attribute definitions that its entities' and
    /// assemblies' values are stored under, in the order they were added.
    /// </summary>
    public class StruWalkerModel
    {
        /// <summary>
        /// Prefix of the keys of user attribute definitions: "EUA" followed by the display name.
        /// </summary>
        private const string UserAttributeKeyPrefix = "EUA";

        private readonly List<AttributeDefinition> mAttributeDefinitions = new List<AttributeDefinition>();
        private readonly Dictionary<string, AttributeDefinition> mDefinitionsByKey = new Dictionary<string, AttributeDefinition>(StringComparer.Ordinal);

        /// <summary>
        /// The first definition added under each display name.
        /// </summary>
        private readonly Dictionary<string, AttributeDefinition> mDefinitionsByName = new Dictionary<string, AttributeDefinition>(StringComparer.Ordinal);

        /// <summary>
        /// Creates an empty model.
        /// </summary>
        public StruWalkerModel()
        {
        }

        /// <summary>
        /// Returns the definition whose Key is <paramref name="key"/> (ordinal, case-sensitive), or null.
        /// </summary>
        public AttributeDefinition GetAttributeDefinition(string key)
        {
            if (key == null)
                return null;
            AttributeDefinition definition;
            return mDefinitionsByKey.TryGetValue(key, out definition) ? definition : null;
        }

        /// <summary>
        /// Returns the first added definition whose display name is <paramref name="name"/>
        /// (ordinal, case-sensitive), or null.
        /// </summary>
        public AttributeDefinition GetAttributeDefinitionByName(string name)
        {
            if (name == null)
                return null;
            AttributeDefinition definition;
            return mDefinitionsByName.TryGetValue(name, out definition) ? definition : null;
        }

        /// <summary>
        /// Adds a definition whose key and display name are both <paramref name="name"/>.
        /// Throws ArgumentException if another definition already has that key.
        /// </summary>
        public AttributeDefinition AddAttributeDefinition(string name, Type dataType)
        {
            return AddDefinition(name, name, dataType, false);
        }

        /// <summary>
        /// Adds a user attribute definition named <paramref name="name"/>, keyed "EUA" + name.
        /// Throws ArgumentException if another definition already has that key.
        /// </summary>
        public AttributeDefinition AddUserAttributeDefinition(string name, Type dataType)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            return AddDefinition(UserAttributeKeyPrefix + name, name, dataType, true);
        }

        private AttributeDefinition AddDefinition(string key, string name, Type dataType, bool isUserAttribute)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (dataType == null)
                throw new ArgumentNullException("dataType");
            if (mDefinitionsByKey.ContainsKey(key))
                throw new ArgumentException("The model already has an attribute definition with key '" + key + "'.", "name");

            var definition = new AttributeDefinition(this, key, name, dataType, isUserAttribute);
            mAttributeDefinitions.Add(definition);
            mDefinitionsByKey.Add(key, definition);
            if (!mDefinitionsByName.ContainsKey(name))
                mDefinitionsByName.Add(name, definition);
            return definition;
        }

        /// <summary>
        /// Called by AttributeDefinition.Key before the key changes: moves the definition in the key
        /// index, refusing a key held by another definition.
        /// </summary>
        internal void ChangeDefinitionKey(AttributeDefinition definition, string oldKey, string newKey)
        {
            AttributeDefinition holder;
            if (newKey != null && mDefinitionsByKey.TryGetValue(newKey, out holder) && holder != definition)
                throw new ArgumentException("The model already has an attribute definition with key '" + newKey + "'.", "value");

            if (oldKey != null && mDefinitionsByKey.TryGetValue(oldKey, out holder) && holder == definition)
                mDefinitionsByKey.Remove(oldKey);
            if (newKey != null)
                mDefinitionsByKey[newKey] = definition;
        }
    }
}
