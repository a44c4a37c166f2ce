// Stand-in for the Tekla Structures Open API: a model object stored as an element of the model file, with its
// user properties (UserProperty children) and stored report properties (ReportProperty children).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Tekla.Structures.Model
{
    public abstract class ModelObject
    {
        private const string StringType = "String";
        private const string IntegerType = "Integer";
        private const string DoubleType = "Double";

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
        /// Reads the identity and the class's own values from its element.
        /// </summary>
        internal virtual void Read(XElement element)
        {
            Identifier = new Identifier(int.Parse((string)element.Attribute("ID"), CultureInfo.InvariantCulture));
            if (element.Attribute("GUID") != null)
            {
                Identifier.GUID = Guid.Parse((string)element.Attribute("GUID"));
            }
        }

        public bool GetUserProperty(string name, ref string value)
        {
            XElement property = FindProperty("UserProperty", name, StringType);
            if (property == null)
            {
                return false;
            }
            value = (string)property.Attribute("Value");
            return true;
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

        public bool GetStringUserProperties(ref Hashtable values)
        {
            return ReadAll("UserProperty", StringType, values);
        }

        public bool GetDoubleUserProperties(ref Hashtable values)
        {
            return ReadAll("UserProperty", DoubleType, values);
        }

        public bool GetIntegerUserProperties(ref Hashtable values)
        {
            return ReadAll("UserProperty", IntegerType, values);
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

        private XElement FindProperty(string kind, string name, string type)
        {
            XElement element = Element;
            return element == null ? null : element.Elements(kind).FirstOrDefault(property => (string)property.Attribute("Name") == name && (string)property.Attribute("Type") == type);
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

        private bool ReadAll(string kind, string type, Hashtable values)
        {
            XElement element = Element;
            if (element == null)
            {
                return false;
            }
            foreach (XElement property in element.Elements(kind).Where(property => (string)property.Attribute("Type") == type))
            {
                values[(string)property.Attribute("Name")] = Parse(type, (string)property.Attribute("Value"));
            }
            return true;
        }

        private bool ReadNamed(ArrayList names, string type, Hashtable values)
        {
            if (Element == null)
            {
                return false;
            }
            foreach (string name in names)
            {
                XElement property = FindProperty("ReportProperty", name, type);
                if (property != null)
                {
                    values[name] = Parse(type, (string)property.Attribute("Value"));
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
}
