// Replacement for the viewer library's document model (stand-in): the body (solid) of an entity.
using System;
using AC.Shared.Geometry.SolidModel;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// The solid an entity shows, with attributes of its own (e.g. its drawing or NC file name).
    /// </summary>
    public class Body
    {
        private readonly AttributeValues mAttributeValues;

        /// <summary>
        /// Creates the body of <paramref name="solid"/> (may be null). The solid is kept in its compact
        /// read-only form (a CompressedBrepSolid), or as the given object when
        /// <paramref name="keepBrepSolid"/> is true.
        /// </summary>
        public Body(StruWalkerModel model, BrepSolid solid, bool keepBrepSolid)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            mAttributeValues = new AttributeValues(model);
            if (solid != null)
                SourceSolid = keepBrepSolid ? (ISolid)solid : new CompressedBrepSolid(solid);
        }

        /// <summary>
        /// The solid: a CompressedBrepSolid, or a BrepSolid assigned after editing.
        /// </summary>
        public ISolid SourceSolid { get; set; }

        internal AttributeValues AttributeValues
        {
            get { return mAttributeValues; }
        }

        /// <summary>
        /// An editable copy of the solid (an empty solid when the body has none).
        /// </summary>
        public BrepSolid ExtractBrepSolid()
        {
            var compressed = SourceSolid as CompressedBrepSolid;
            if (compressed != null)
                return compressed.Extract();
            var brep = SourceSolid as BrepSolid;
            return brep != null ? brep.Clone() : new BrepSolid();
        }

        /// <summary>
        /// Stores <paramref name="value"/> under the model's definition keyed <paramref name="key"/>;
        /// a key the model lacks gets a definition of the value's type.
        /// </summary>
        public void SetAttribute<T>(string key, T value)
        {
            mAttributeValues.Set(key, value);
        }
    }
}
