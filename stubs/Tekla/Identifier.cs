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
    }
}
