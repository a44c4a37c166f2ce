// Stand-in for the Tekla Structures Open API: an object's identity in the model.
using System;

namespace Tekla.Structures
{
    /// <summary>
    /// The model-local ID and the global GUID of a model object.
    /// </summary>
    public class Identifier
    {
        public Identifier()
        {
        }

        public Identifier(int id)
        {
            ID = id;
        }

        public int ID { get; set; }

        public Guid GUID { get; set; }

        /// <summary>
        /// Identifiers of the same object (same ID and GUID) are equal, so separate reads of an object match as keys.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Identifier;
            return other != null && other.ID == ID && other.GUID == GUID;
        }

        public override int GetHashCode()
        {
            return ID;
        }
    }
}
