// Stand-in for the Tekla Structures Open API: the connection to the open model (the folder named by
// TEKLA_STANDIN_MODEL), its objects, selectors, work plane and project information.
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

        public WorkPlaneHandler GetWorkPlaneHandler()
        {
            return new WorkPlaneHandler();
        }

        /// <summary>
        /// The ProjectInfo element of the model file, or null when it has none.
        /// </summary>
        public ProjectInfo GetProjectInfo()
        {
            XElement element = ModelStore.Root.Elements("ProjectInfo").FirstOrDefault();
            return element == null ? null : (ProjectInfo)ModelObject.Create(element);
        }

        /// <summary>
        /// Every change is saved as it is made; this saves the model file once more.
        /// </summary>
        public bool CommitChanges()
        {
            if (!ModelStore.IsOpen)
            {
                return false;
            }
            ModelStore.Save();
            return true;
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

    /// <summary>
    /// The model's project information: the ProjectInfo element of the model file.
    /// </summary>
    public class ProjectInfo : ModelObject
    {
        public string GUID { get; set; }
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

        /// <summary>
        /// Every object of the kind: GRID_PLANE names the class GridPlane.
        /// </summary>
        public ModelObjectEnumerator GetAllObjectsWithType(ModelObject.ModelObjectEnum enumType)
        {
            string className = string.Concat(enumType.ToString().Split('_').Select(word => word.Substring(0, 1) + word.Substring(1).ToLowerInvariant()));
            return GetAllObjectsWithType(new[] { typeof(ModelObject).Assembly.GetType(typeof(ModelObject).Namespace + "." + className) });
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

        /// <summary>
        /// Starts the enumeration again.
        /// </summary>
        public void Reset()
        {
            mIndex = -1;
        }

        /// <summary>
        /// The number of objects enumerated.
        /// </summary>
        public int GetSize()
        {
            return mObjects.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return mObjects.GetEnumerator();
        }
    }
}
