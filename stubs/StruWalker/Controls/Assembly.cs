// Replacement for the viewer library's document model (stand-in): an assembly (a group of entities) of a model.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// An assembly of a review model: its entities, its parent and child assemblies and its attribute
    /// values. Creating an assembly does not add it to the model (StruWalkerModel.AddAssembly does).
    /// </summary>
    public class Assembly
    {
        private readonly AttributeValues mAttributeValues;
        private readonly List<Entity> mEntities = new List<Entity>();
        private readonly List<Assembly> mChildren = new List<Assembly>();
        private Assembly mParentAssembly;

        /// <summary>
        /// Creates an empty assembly of <paramref name="model"/>.
        /// </summary>
        public Assembly(StruWalkerModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            ParentModel = model;
            mAttributeValues = new AttributeValues(model);
        }

        /// <summary>
        /// The model the assembly belongs to; its attribute keys are resolved there.
        /// </summary>
        public StruWalkerModel ParentModel { get; private set; }

        /// <summary>
        /// The assembly this one is a sub-assembly of, or null. Setting it moves the assembly to the
        /// new parent's children; an assembly cannot be its own ancestor.
        /// </summary>
        public Assembly ParentAssembly
        {
            get { return mParentAssembly; }
            set
            {
                for (Assembly ancestor = value; ancestor != null; ancestor = ancestor.mParentAssembly)
                {
                    if (ancestor == this)
                        throw new ArgumentException("An assembly cannot be its own ancestor.", "value");
                }
                if (mParentAssembly != null)
                    mParentAssembly.mChildren.Remove(this);
                mParentAssembly = value;
                if (value != null)
                    value.mChildren.Add(this);
            }
        }

        /// <summary>
        /// The assembly's identifier (e.g. the model assembly's GUID), or null.
        /// </summary>
        public string InstanceID { get; set; }

        /// <summary>
        /// The entities of the assembly, in the order they were added.
        /// </summary>
        public IEnumerable<Entity> Entities
        {
            get { return mEntities.AsReadOnly(); }
        }

        /// <summary>
        /// The attribute values by definition (the same store SetAttribute and GetAttribute use).
        /// </summary>
        public Dictionary<AttributeDefinition, object> Attributes
        {
            get { return mAttributeValues.Values; }
        }

        /// <summary>
        /// The sub-assemblies; with <paramref name="recursive"/> also theirs, depth first.
        /// </summary>
        public IEnumerable<Assembly> GetChildAssemblies(bool recursive)
        {
            if (!recursive)
                return mChildren.ToList();
            return mChildren.SelectMany(child => new[] { child }.Concat(child.GetChildAssemblies(true))).ToList();
        }

        /// <summary>
        /// Adds <paramref name="entity"/> to the assembly and makes this its ParentAssembly (taking
        /// it out of any assembly it was in). Adding it twice has no further effect.
        /// </summary>
        public void AddEntity(Entity entity)
        {
            if (entity == null)
                throw new ArgumentNullException("entity");
            if (entity.ParentAssembly == this)
                return;
            if (entity.ParentAssembly != null)
                entity.ParentAssembly.mEntities.Remove(entity);
            mEntities.Add(entity);
            entity.ParentAssembly = this;
        }

        /// <summary>
        /// Stores <paramref name="value"/> under the model's definition keyed <paramref name="key"/>,
        /// replacing any earlier value; a key the model lacks gets a definition of the value's type.
        /// </summary>
        public void SetAttribute<T>(string key, T value)
        {
            mAttributeValues.Set(key, value);
        }

        /// <summary>
        /// Reads the value under the model's definition keyed <paramref name="key"/>. False, with
        /// default(T), when there is none or it is not a <typeparamref name="T"/>.
        /// </summary>
        public bool GetAttribute<T>(string key, out T value)
        {
            return mAttributeValues.TryGet(key, out value);
        }

        /// <summary>
        /// Reads the value under <paramref name="definition"/> into <paramref name="value"/>. False,
        /// leaving <paramref name="value"/> as it was, when there is none or it is not a
        /// <typeparamref name="T"/>.
        /// </summary>
        public bool GetAttribute<T>(AttributeDefinition definition, ref T value)
        {
            T stored;
            if (!mAttributeValues.TryGet(definition, out stored))
                return false;
            value = stored;
            return true;
        }
    }
}
