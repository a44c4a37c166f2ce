// Stand-in for the Tekla Structures Open API: the connection to the open model (the folder named by
// TEKLA_STANDIN_MODEL), its objects and selectors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Tekla.Structures.Model
{
    public class Model
    {
        /// <summary>
        /// True when the model folder holds the model file.
        /// </summary>
        public bool GetConnectionStatus()
        {
            return ModelStore.IsOpen;
        }

        public ModelInfo GetInfo()
        {
            string folder = ModelStore.Folder;
            return new ModelInfo { ModelName = Path.GetFileName(folder), ModelPath = folder };
        }

        public ModelObjectSelector GetModelObjectSelector()
        {
            return new ModelObjectSelector();
        }

        public ModelObject SelectModelObject(Identifier id)
        {
            XElement element = id.ID != 0 ? ModelStore.FindById(id.ID) : ModelStore.FindByGuid(id.GUID);
            return element == null ? null : ModelObject.Create(element);
        }

        /// <summary>
        /// The identifier of the object with that GUID; its ID is 0 when no such object exists.
        /// </summary>
        public Identifier GetIdentifierByGUID(string guid)
        {
            XElement element = ModelStore.FindByGuid(Guid.Parse(guid));
            return element == null ? new Identifier() : ModelObject.Create(element).Identifier;
        }
    }

    public class ModelInfo
    {
        public string ModelName { get; set; }

        public string ModelPath { get; set; }
    }

    public class ModelObjectSelector
    {
        /// <summary>
        /// Every object of the model that is of one of the given types (or derives from one).
        /// </summary>
        public ModelObjectEnumerator GetAllObjectsWithType(Type[] typeFilter)
        {
            IEnumerable<ModelObject> objects = ModelStore.Objects.Select(ModelObject.Create).Where(modelObject => modelObject != null);
            return new ModelObjectEnumerator(objects.Where(modelObject => typeFilter.Any(type => type.IsInstanceOfType(modelObject))));
        }
    }

    public class ModelObjectEnumerator : IEnumerator, IEnumerable
    {
        private readonly List<ModelObject> mObjects;
        private int mIndex = -1;

        internal ModelObjectEnumerator(IEnumerable<ModelObject> objects)
        {
            mObjects = objects.ToList();
        }

        public ModelObject Current
        {
            get { return mIndex >= 0 && mIndex < mObjects.Count ? mObjects[mIndex] : null; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return ++mIndex < mObjects.Count;
        }

        void IEnumerator.Reset()
        {
            mIndex = -1;
        }

        public IEnumerator GetEnumerator()
        {
            return mObjects.GetEnumerator();
        }
    }
}
