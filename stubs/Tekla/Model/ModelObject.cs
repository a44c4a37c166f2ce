// Stand-in for the Tekla Structures Open API: a model object stored as an element of the model file, with its
// user properties (UserProperty children), stored report properties (ReportProperty children), report
// properties derived from the object (computed, never stored twice), phase, hierarchy and coordinate system.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    /// <summary>
    /// The base of every object of the model database.
    /// </summary>
    public abstract class Object
    {
    }

    public abstract class ModelObject : Object
    {
        private const string StringType = "String";
        private const string IntegerType = "Integer";
        private const string DoubleType = "Double";

        /// <summary>
        /// Object kinds for selecting by kind; the name in capitals and underscores is the class name's words.
        /// </summary>
        public enum ModelObjectEnum
        {
            GRID_PLANE
        }

        protected ModelObject()
        {
            Identifier = new Identifier();
        }

        public Identifier Identifier { get; set; }

        /// <summary>
        /// Reads the object's values from the model by its ID (or GUID when the ID is not set).
        /// </summary>
        public bool Select()
        {
            XElement element = Element;
            if (element == null)
            {
                return false;
            }
            Read(element);
            return true;
        }

        /// <summary>
        /// The model-file element that holds this object, or null when it is not in the model.
        /// </summary>
        internal XElement Element
        {
            get
            {
                if (!ModelStore.IsOpen)
                {
                    return null;
                }
                return Identifier.ID != 0 ? ModelStore.FindById(Identifier.ID) : Identifier.GUID != Guid.Empty ? ModelStore.FindByGuid(Identifier.GUID) : null;
            }
        }

        /// <summary>
        /// Creates the object of the Tekla.Structures.Model class that the element names, read from the element.
        /// </summary>
        internal static ModelObject Create(XElement element)
        {
            Type type = typeof(ModelObject).Assembly.GetType(typeof(ModelObject).Namespace + "." + element.Name.LocalName);
            if (type == null || !typeof(ModelObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            var modelObject = (ModelObject)Activator.CreateInstance(type, true);
            modelObject.Read(element);
            return modelObject;
        }

        /// <summary>
        /// The object with that ID, or null.
        /// </summary>
        internal static ModelObject Create(int id)
        {
            XElement element = ModelStore.FindById(id);
            return element == null ? null : Create(element);
        }

        /// <summary>
        /// Reads the identity and the values named by attributes; classes read their other values after this.
        /// </summary>
        internal virtual void Read(XElement element)
        {
            Identifier = new Identifier(int.Parse((string)element.Attribute("ID"), CultureInfo.InvariantCulture));
            if (element.Attribute("GUID") != null)
            {
                Identifier.GUID = Guid.Parse((string)element.Attribute("GUID"));
            }
            ModelStore.ReadValues(this, element);
        }

        /// <summary>
        /// The object's coordinate system in the current work plane.
        /// </summary>
        public CoordinateSystem GetCoordinateSystem()
        {
            XElement element = Element;
            return WorkPlaneHandler.Current.ToLocal(element == null ? new CoordinateSystem() : GlobalCoordinateSystem(element));
        }

        /// <summary>
        /// The coordinate system in global coordinates: by default the element's Origin, AxisX and AxisY ("x y z").
        /// </summary>
        internal virtual CoordinateSystem GlobalCoordinateSystem(XElement element)
        {
            var system = new CoordinateSystem();
            system.Origin = ModelStore.ParsePoint((string)element.Attribute("Origin")) ?? system.Origin;
            system.AxisX = new Vector(ModelStore.ParsePoint((string)element.Attribute("AxisX")) ?? system.AxisX);
            system.AxisY = new Vector(ModelStore.ParsePoint((string)element.Attribute("AxisY")) ?? system.AxisY);
            return system;
        }

        /// <summary>
        /// The objects nested in this object's element and those its Children attribute lists.
        /// </summary>
        public ModelObjectEnumerator GetChildren()
        {
            XElement element = Element;
            if (element == null)
            {
                return new ModelObjectEnumerator(Enumerable.Empty<ModelObject>());
            }
            var nested = element.Elements().Where(child => child.Attribute("ID") != null).Select(Create);
            return new ModelObjectEnumerator(nested.Concat(ModelStore.Ids(element, "Children").Select(Create)).Where(child => child != null));
        }

        /// <summary>
        /// The object whose element holds this one's and the objects whose Children attribute lists it.
        /// </summary>
        public ModelObjectEnumerator GetFathers()
        {
            XElement element = Element;
            if (element == null)
            {
                return new ModelObjectEnumerator(Enumerable.Empty<ModelObject>());
            }
            var holders = element.Ancestors().Where(ancestor => ancestor.Attribute("ID") != null).Take(1);
            var listing = ModelStore.Objects.Where(other => ModelStore.Ids(other, "Children").Contains(Identifier.ID));
            return new ModelObjectEnumerator(holders.Concat(listing).Select(Create).Where(father => father != null));
        }

        /// <summary>
        /// The phase the object names (attribute Phase; phase 1 when it names none), with the name of the
        /// model's Phase element of that number.
        /// </summary>
        public bool GetPhase(out Phase phase)
        {
            phase = new Phase();
            XElement element = Element;
            if (element == null)
            {
                return false;
            }
            int number = (int?)element.Attribute("Phase") ?? 1;
            ModelStore.ReadValues(phase, ModelStore.Root.Elements("Phase").FirstOrDefault(stored => (int?)stored.Attribute("PhaseNumber") == number));
            phase.PhaseNumber = number;
            return true;
        }

        public bool GetReportProperty(string name, ref string value)
        {
            return GetReport(name, StringType, ref value);
        }

        public bool GetReportProperty(string name, ref double value)
        {
            return GetReport(name, DoubleType, ref value);
        }

        public bool GetUserProperty(string name, ref string value)
        {
            return GetUser(name, StringType, ref value);
        }

        public bool GetUserProperty(string name, ref int value)
        {
            return GetUser(name, IntegerType, ref value);
        }

        public bool GetUserProperty(string name, ref double value)
        {
            return GetUser(name, DoubleType, ref value);
        }

        public bool SetUserProperty(string name, string value)
        {
            return WriteUserProperty(name, StringType, value);
        }

        public bool SetUserProperty(string name, int value)
        {
            return WriteUserProperty(name, IntegerType, value.ToString(CultureInfo.InvariantCulture));
        }

        public bool SetUserProperty(string name, double value)
        {
            return WriteUserProperty(name, DoubleType, value.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Every user property, whatever its type.
        /// </summary>
        public bool GetAllUserProperties(ref Hashtable values)
        {
            return ReadAll(null, values);
        }

        public bool GetStringUserProperties(ref Hashtable values)
        {
            return ReadAll(StringType, values);
        }

        public bool GetDoubleUserProperties(ref Hashtable values)
        {
            return ReadAll(DoubleType, values);
        }

        public bool GetIntegerUserProperties(ref Hashtable values)
        {
            return ReadAll(IntegerType, values);
        }

        public bool GetStringReportProperties(ArrayList names, ref Hashtable values)
        {
            return ReadNamed(names, StringType, values);
        }

        public bool GetDoubleReportProperties(ArrayList names, ref Hashtable values)
        {
            return ReadNamed(names, DoubleType, values);
        }

        public bool GetIntegerReportProperties(ArrayList names, ref Hashtable values)
        {
            return ReadNamed(names, IntegerType, values);
        }

        /// <summary>
        /// A report property computed from the object (string, double or int), or null when the class derives
        /// none of that name. Every object reports its GUID.
        /// </summary>
        internal virtual object Derive(XElement element, string name)
        {
            return name == "GUID" ? Identifier.GUID.ToString() : null;
        }

        /// <summary>
        /// The stored report property of that name and type, else the derived one of that type; null when neither.
        /// </summary>
        private object Report(XElement element, string name, string type)
        {
            XElement stored = element.Elements("ReportProperty").FirstOrDefault(property => (string)property.Attribute("Name") == name && (string)property.Attribute("Type") == type);
            if (stored != null)
            {
                return Parse(type, (string)stored.Attribute("Value"));
            }
            object derived = Derive(element, name);
            bool matches = type == StringType ? derived is string : type == DoubleType ? derived is double : derived is int;
            return matches ? derived : null;
        }

        private bool GetReport<T>(string name, string type, ref T value)
        {
            XElement element = Element;
            object found = element == null ? null : Report(element, name, type);
            if (found == null)
            {
                return false;
            }
            value = (T)found;
            return true;
        }

        private bool GetUser<T>(string name, string type, ref T value)
        {
            XElement element = Element;
            XElement property = element == null ? null : element.Elements("UserProperty").FirstOrDefault(candidate => (string)candidate.Attribute("Name") == name && (string)candidate.Attribute("Type") == type);
            if (property == null)
            {
                return false;
            }
            value = (T)Parse(type, (string)property.Attribute("Value"));
            return true;
        }

        /// <summary>
        /// Sets (or replaces, whatever its earlier type) the user property and saves the model file.
        /// </summary>
        private bool WriteUserProperty(string name, string type, string text)
        {
            XElement element = Element;
            if (element == null)
            {
                return false;
            }
            element.Elements("UserProperty").Where(property => (string)property.Attribute("Name") == name).Remove();
            element.Add(new XElement("UserProperty", new XAttribute("Name", name), new XAttribute("Type", type), new XAttribute("Value", text)));
            ModelStore.Save();
            return true;
        }

        /// <summary>
        /// All user properties of the type (of any type when type is null).
        /// </summary>
        private bool ReadAll(string type, Hashtable values)
        {
            XElement element = Element;
            if (element == null)
            {
                return false;
            }
            foreach (XElement property in element.Elements("UserProperty").Where(property => type == null || (string)property.Attribute("Type") == type))
            {
                values[(string)property.Attribute("Name")] = Parse((string)property.Attribute("Type"), (string)property.Attribute("Value"));
            }
            return true;
        }

        private bool ReadNamed(ArrayList names, string type, Hashtable values)
        {
            XElement element = Element;
            if (element == null)
            {
                return false;
            }
            foreach (string name in names)
            {
                object value = Report(element, name, type);
                if (value != null)
                {
                    values[name] = value;
                }
            }
            return true;
        }

        private static object Parse(string type, string text)
        {
            switch (type)
            {
                case IntegerType:
                    return int.Parse(text, CultureInfo.InvariantCulture);
                case DoubleType:
                    return double.Parse(text, CultureInfo.InvariantCulture);
                default:
                    return text;
            }
        }
    }

    /// <summary>
    /// A phase of the model: the Phase elements of the model file (PhaseNumber, PhaseName).
    /// </summary>
    public class Phase
    {
        public int PhaseNumber { get; set; }

        public string PhaseName { get; set; }
    }
}
