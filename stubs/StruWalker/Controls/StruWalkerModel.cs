// Replacement for the viewer library's document model (stand-in): one model of a review document.
using System;
using System.Collections.Generic;
using AC.Applications.StruWalker.Controls.Profiles;
using AC.Applications.StruWalker.Controls.Welding;
using AC.Shared.Geometry;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// One model of a review document: the attribute definitions its entities' and assemblies'
    /// values are stored under (in the order they were added), its entities, assemblies, grid,
    /// profiles, attached drawing and NC files and Gantt charts.
    /// </summary>
    public class StruWalkerModel
    {
        /// <summary>
        /// The program a model was exported from.
        /// </summary>
        public enum ModelSource
        {
            Tekla,
        }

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

        private readonly List<Entity> mEntities = new List<Entity>();
        private readonly HashSet<Entity> mEntitySet = new HashSet<Entity>();
        private readonly List<Assembly> mAssemblies = new List<Assembly>();
        private readonly List<Profile> mProfiles = new List<Profile>();
        private readonly DrawingsContainer mDrawingsContainer = new DrawingsContainer();
        private readonly CamFileContainer mCamFileContainer = new CamFileContainer();
        private readonly Dictionary<AttributeDefinition, GanttChartDocument> mGanttCharts = new Dictionary<AttributeDefinition, GanttChartDocument>();

        /// <summary>
        /// Creates an empty model exported from <paramref name="source"/>, with the identity transform.
        /// </summary>
        public StruWalkerModel(ModelSource source)
        {
            Source = source;
            ModelTransform = Matrix4.Identity;
        }

        internal ModelSource Source { get; private set; }

        /// <summary>
        /// The model's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The model's identifier; null until set.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// The weld marking standard of the model's welds.
        /// </summary>
        public Weld.WeldStandard WeldStandard { get; set; }

        /// <summary>
        /// The matrix placing the model in the document.
        /// </summary>
        public Matrix4 ModelTransform { get; set; }

        /// <summary>
        /// The model's grid, or null.
        /// </summary>
        public Grid Grid { get; set; }

        /// <summary>
        /// The document the model was added to, or null.
        /// </summary>
        public StruWalkerDocument ParentDocument { get; internal set; }

        /// <summary>
        /// The entities added by AddEntity, in order.
        /// </summary>
        public IEnumerable<Entity> Entities
        {
            get { return mEntities.AsReadOnly(); }
        }

        /// <summary>
        /// The assemblies added by AddAssembly, in order.
        /// </summary>
        public IEnumerable<Assembly> Assemblies
        {
            get { return mAssemblies.AsReadOnly(); }
        }

        /// <summary>
        /// The drawing files attached to the model.
        /// </summary>
        public DrawingsContainer DrawingsContainer
        {
            get { return mDrawingsContainer; }
        }

        /// <summary>
        /// The NC (CAM) files attached to the model.
        /// </summary>
        public CamFileContainer CamFileContainer
        {
            get { return mCamFileContainer; }
        }

        /// <summary>
        /// The Gantt charts, by the attribute definition that tags the charted entities.
        /// </summary>
        public Dictionary<AttributeDefinition, GanttChartDocument> GanttCharts
        {
            get { return mGanttCharts; }
        }

        internal IList<AttributeDefinition> AttributeDefinitions
        {
            get { return mAttributeDefinitions; }
        }

        internal IList<Profile> Profiles
        {
            get { return mProfiles; }
        }

        /// <summary>
        /// Adds an entity created for this model; adding it again has no effect.
        /// </summary>
        public void AddEntity(Entity entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            if (entity.ParentModel != this)
                throw new ArgumentException("The entity belongs to another model.", "entity");
            if (mEntitySet.Add(entity))
                mEntities.Add(entity);
        }

        /// <summary>
        /// Adds an assembly created for this model; adding it again has no effect.
        /// </summary>
        public void AddAssembly(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");
            if (assembly.ParentModel != this)
                throw new ArgumentException("The assembly belongs to another model.", "assembly");
            if (!mAssemblies.Contains(assembly))
                mAssemblies.Add(assembly);
        }

        /// <summary>
        /// Adds a cross-section profile; the same profile object is kept once.
        /// </summary>
        public void AddProfile(Profile profile)
        {
            if (profile == null)
                throw new ArgumentNullException("profile");
            if (!mProfiles.Contains(profile))
                mProfiles.Add(profile);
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

        /// <summary>
        /// Adds a definition with the given key and name (also used when a document is read back).
        /// </summary>
        internal AttributeDefinition AddDefinition(string key, string name, Type dataType, bool isUserAttribute)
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
