// Stand-in for the Tekla Structures Open API plug-in framework: the plug-in dialog base class and the extender
// that binds its controls to the plug-in's attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Tekla.Structures.Plugins;

namespace Tekla.Structures.Dialog
{
    /// <summary>
    /// The attribute binding of each control: attribute name, type name, bound property and whether the
    /// control is the filter check box that decides if the attribute is applied.
    /// </summary>
    public class StructuresExtender
    {
        internal class Binding
        {
            internal string AttributeName;
            internal string AttributeTypeName;
            internal string BindPropertyName;
            internal bool IsFilter;
        }

        internal readonly Dictionary<Control, Binding> Bindings = new Dictionary<Control, Binding>();

        internal Binding Get(Control control)
        {
            if (!Bindings.TryGetValue(control, out Binding binding))
            {
                binding = new Binding();
                Bindings[control] = binding;
            }
            return binding;
        }

        public void SetAttributeName(Control control, string value)
        {
            Get(control).AttributeName = value;
        }

        public void SetAttributeTypeName(Control control, string value)
        {
            Get(control).AttributeTypeName = value;
        }

        public void SetBindPropertyName(Control control, string value)
        {
            Get(control).BindPropertyName = value;
        }

        public void SetIsFilter(Control control, bool value)
        {
            Get(control).IsFilter = value;
        }
    }

    public class PluginFormBase : Form
    {
        protected StructuresExtender structuresExtender = new StructuresExtender();

        private readonly Dictionary<string, object> mAppliedValues = new Dictionary<string, object>();

        /// <summary>
        /// Reads each bound value control into the dialog's attribute values; an attribute whose filter
        /// check box is cleared is left out.
        /// </summary>
        public void Apply()
        {
            foreach (var pair in structuresExtender.Bindings)
            {
                StructuresExtender.Binding binding = pair.Value;
                if (binding.IsFilter || string.IsNullOrEmpty(binding.AttributeName) || string.IsNullOrEmpty(binding.BindPropertyName))
                {
                    continue;
                }
                bool filteredOut = structuresExtender.Bindings.Any(other => other.Value.IsFilter && other.Value.AttributeName == binding.AttributeName && other.Key is CheckBox && !((CheckBox)other.Key).Checked);
                if (!filteredOut)
                {
                    object value = pair.Key.GetType().GetProperty(binding.BindPropertyName).GetValue(pair.Key, null);
                    mAppliedValues[binding.AttributeName] = ToAttributeValue(value, binding.AttributeTypeName);
                }
            }
        }

        /// <summary>
        /// Runs the plug-in whose PluginUserInterface names this dialog, with its data class filled from the
        /// applied attribute values by their StructuresField names.
        /// </summary>
        public void Modify()
        {
            string formName = GetType().FullName;
            Type pluginType = GetType().Assembly.GetTypes().First(type => type.GetCustomAttributes(typeof(PluginUserInterfaceAttribute), false)
                .Cast<PluginUserInterfaceAttribute>().Any(attribute => attribute.Description == formName));
            ConstructorInfo constructor = pluginType.GetConstructors().OrderByDescending(candidate => candidate.GetParameters().Length).First();
            object[] arguments = constructor.GetParameters().Select(parameter => CreateData(parameter.ParameterType)).ToArray();
            var plugin = (PluginBase)constructor.Invoke(arguments);
            plugin.Run(plugin.DefineInput());
        }

        /// <summary>
        /// The dialog's on/off switch: checks every filter check box, or clears them all when all are checked.
        /// </summary>
        public void ToggleSelection()
        {
            var filters = structuresExtender.Bindings.Where(pair => pair.Value.IsFilter).Select(pair => pair.Key).OfType<CheckBox>().ToList();
            bool check = filters.Any(filter => !filter.Checked);
            filters.ForEach(filter => filter.Checked = check);
        }

        /// <summary>
        /// Writes a value into the bound property of the control.
        /// </summary>
        public void SetAttributeValue(Control control, object value)
        {
            StructuresExtender.Binding binding = structuresExtender.Get(control);
            PropertyInfo property = control.GetType().GetProperty(binding.BindPropertyName);
            property.SetValue(control, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture), null);
        }

        /// <summary>
        /// Writes the bound property of each bound control (filter check boxes too) to a set file.
        /// </summary>
        internal void SaveValues(string file)
        {
            var values = structuresExtender.Bindings.Where(pair => !string.IsNullOrEmpty(pair.Value.BindPropertyName))
                .Select(pair => new XElement("Control", new XAttribute("Name", pair.Key.Name),
                    new XAttribute("Value", Convert.ToString(pair.Key.GetType().GetProperty(pair.Value.BindPropertyName).GetValue(pair.Key, null), CultureInfo.InvariantCulture) ?? string.Empty)));
            new XElement("Attributes", values).Save(file);
        }

        /// <summary>
        /// Sets the bound controls from a set file written by SaveValues.
        /// </summary>
        internal void LoadValues(string file)
        {
            foreach (XElement saved in XElement.Load(file).Elements("Control"))
            {
                Control control = structuresExtender.Bindings.Keys.FirstOrDefault(candidate => candidate.Name == (string)saved.Attribute("Name"));
                if (control != null)
                {
                    SetAttributeValue(control, (string)saved.Attribute("Value"));
                }
            }
        }

        private object CreateData(Type dataType)
        {
            object data = Activator.CreateInstance(dataType);
            foreach (FieldInfo field in dataType.GetFields())
            {
                var attribute = (StructuresFieldAttribute)field.GetCustomAttributes(typeof(StructuresFieldAttribute), false).FirstOrDefault();
                if (attribute != null && mAppliedValues.TryGetValue(attribute.AttributeName, out object value))
                {
                    field.SetValue(data, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
                }
            }
            return data;
        }

        private static object ToAttributeValue(object value, string typeName)
        {
            switch (typeName)
            {
                case "Integer":
                    return value is bool ? ((bool)value ? 1 : 0) : Convert.ToInt32(value, CultureInfo.InvariantCulture);
                case "Double":
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                case "String":
                    return value == null ? string.Empty : value.ToString();
                default:
                    return value;
            }
        }
    }
}
