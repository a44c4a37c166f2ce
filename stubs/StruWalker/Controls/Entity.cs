// Replacement for the viewer library's document model (stand-in): an entity (a displayed object) of a model.
using System;
using System.Collections.Generic;
using System.Drawing;
using AC.Shared.Geometry;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// An object of a review model, e.g. a part, bolt or weld: its body (placed by its transform),
    /// colour, links to its assembly and parent entity, and its attribute values. Creating an entity
    /// does not add it to the model (StruWalkerModel.AddEntity does).
    /// </summary>
    public class Entity
    {
        private readonly AttributeValues mAttributeValues;

        /// <summary>
        /// Creates an entity of <paramref name="model"/> showing <paramref name="body"/> (may be null)
        /// placed by <paramref name="entityTransform"/> (local to global) in <paramref name="colour"/>.
        /// </summary>
        public Entity(StruWalkerModel model, Body body, Matrix4 entityTransform, Color colour)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            if (entityTransform == null)
                throw new ArgumentNullException("entityTransform");
            ParentModel = model;
            Body = body;
            EntityTransform = entityTransform;
            DisplayColor = colour;
            mAttributeValues = new AttributeValues(model);
        }

        /// <summary>
        /// The body (solid and body attributes) of the entity.
        /// </summary>
        public Body Body { get; private set; }

        /// <summary>
        /// The matrix placing the body's local coordinates in the model.
        /// </summary>
        public Matrix4 EntityTransform { get; private set; }

        /// <summary>
        /// The model the entity belongs to; its attribute keys are resolved there.
        /// </summary>
        public StruWalkerModel ParentModel { get; private set; }

        /// <summary>
        /// The assembly the entity was last added to (Assembly.AddEntity), or null.
        /// </summary>
        public Assembly ParentAssembly { get; internal set; }

        /// <summary>
        /// The entity this one belongs to, e.g. the bolt of a nut or the main part of a weld.
        /// </summary>
        public Entity ParentEntity { get; set; }

        /// <summary>
        /// The identifier set by SetInstanceID (e.g. the model object's GUID), or null.
        /// </summary>
        public string InstanceID { get; private set; }

        /// <summary>
        /// The colour the entity is shown in.
        /// </summary>
        public Color DisplayColor { get; set; }

        /// <summary>
        /// The attribute values by definition (the same store SetAttribute and GetAttribute use).
        /// </summary>
        public Dictionary<AttributeDefinition, object> Attributes
        {
            get { return mAttributeValues.Values; }
        }

        /// <summary>
        /// Sets the entity's identifier.
        /// </summary>
        public void SetInstanceID(string instanceId)
        {
            InstanceID = instanceId;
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
        /// Reads the value under <paramref name="definition"/>. False, with default(T), when there is
        /// none or it is not a <typeparamref name="T"/>.
        /// </summary>
        public bool GetAttribute<T>(AttributeDefinition definition, out T value)
        {
            return mAttributeValues.TryGet(definition, out value);
        }
    }
}
