using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

namespace BIMReview
{
    /// <summary>
    /// The window of BIMReviewStatusV2018.exe. Started with -colour it colours the model by a chosen status
    /// attribute; otherwise (-enquire, or no argument) it lists the status attributes of the selected object.
    /// </summary>
    public partial class ApplicationForm : Form
    {
        /// <summary>
        /// The attribute groups offered for colouring, with their captions.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> AttributeGroups = new Dictionary<string, Dictionary<string, string>>
        {
            { "Progress", UserAttributeLogic.ProgressAttributeKeys },
            { "Assembly Categories", UserAttributeLogic.AssemblyCategoriesAttributeKeys },
            { "Purchasing", UserAttributeLogic.PurchasingAttributeKeys },
            { "Document Management", UserAttributeLogic.DocumentManagementAttributeKeys }
        };

        /// <summary>
        /// Colours given to the distinct values in turn; objects without the attribute get NotSetColour.
        /// </summary>
        private static readonly Color[] ValueColours =
        {
            new Color(1, 0, 0), new Color(0, 0.8, 0), new Color(0, 0, 1), new Color(1, 1, 0), new Color(1, 0, 1),
            new Color(0, 1, 1), new Color(1, 0.5, 0), new Color(0.5, 0, 1), new Color(0.5, 0.25, 0), new Color(0, 0.5, 0.5)
        };

        private static readonly Color NotSetColour = new Color(0.5, 0.5, 0.5);

        private readonly Model mModel = new Model();

        public ApplicationForm() : this(Environment.GetCommandLineArgs().Contains("-colour"))
        {
        }

        private ApplicationForm(bool colour)
        {
            InitializeComponent();
            mGroupComboBox.Visible = colour;
            mAttributeComboBox.Visible = colour;
            if (!mModel.GetConnectionStatus())
            {
                mMessageLabel.Text = "No model is open.";
            }
            else if (colour)
            {
                mNameColumn.Text = "Value";
                mValueColumn.Text = "Colour";
                mGroupComboBox.Items.AddRange(AttributeGroups.Keys.ToArray());
            }
            else
            {
                ShowSelectedObject();
            }
        }

        /// <summary>
        /// The status attribute's value on a part or assembly as the status plug-in wrote it: dates (seconds since
        /// 1970) as dates, flags (0 = yes) as Yes/No, and empty when it is not set.
        /// </summary>
        internal static string ReadStatusValue(ModelObject modelObject, string key)
        {
            var strings = new Hashtable();
            var integers = new Hashtable();
            var doubles = new Hashtable();
            modelObject.GetStringUserProperties(ref strings);
            modelObject.GetIntegerUserProperties(ref integers);
            modelObject.GetDoubleUserProperties(ref doubles);

            if (strings.ContainsKey(key))
            {
                return (string)strings[key];
            }
            double? number = integers.ContainsKey(key) ? (int)integers[key] : doubles.ContainsKey(key) ? (double?)doubles[key] : null;
            if (number == null)
            {
                return string.Empty;
            }
            if (UserAttributeLogic.DateUserAttributeKeys.Contains(key))
            {
                return UserAttributeLogic.UnixEpochTime.AddSeconds(number.Value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            if (UserAttributeLogic.BooleanUserAttributeKeys.Contains(key))
            {
                return number.Value == 0 ? "Yes" : "No";
            }
            return number.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Lists display name and value of each status attribute of the first selected part or assembly.
        /// </summary>
        private void ShowSelectedObject()
        {
            ModelObjectEnumerator selected = new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();
            ModelObject modelObject = null;
            while (modelObject == null && selected.MoveNext())
            {
                if (selected.Current is Assembly || selected.Current is Part)
                {
                    modelObject = selected.Current;
                }
            }
            if (modelObject == null)
            {
                mMessageLabel.Text = "Nothing is selected.";
                return;
            }
            bool assembly = modelObject is Assembly;
            mMessageLabel.Text = assembly ? "Assembly " + ((Assembly)modelObject).Name : "Part " + ((Part)modelObject).Name;
            foreach (var attribute in assembly ? UserAttributeLogic.AssemblyAttributeKeys : UserAttributeLogic.PartAttributeKeys)
            {
                mValuesListView.Items.Add(new ListViewItem(new[] { attribute.Value, ReadStatusValue(modelObject, attribute.Key) }));
            }
        }

        private void GroupComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            mAttributeComboBox.Items.Clear();
            foreach (var attribute in AttributeGroups[(string)mGroupComboBox.SelectedItem])
            {
                mAttributeComboBox.Items.Add(new AttributeItem(attribute.Key, attribute.Value));
            }
        }

        /// <summary>
        /// Colours the parts (for a part attribute) and assemblies (for an assembly attribute) of the model by
        /// their values of the chosen attribute and shows the value → colour legend.
        /// </summary>
        private void AttributeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            var attribute = (AttributeItem)mAttributeComboBox.SelectedItem;
            var types = new List<Type>();
            if (UserAttributeLogic.PartAttributeKeys.ContainsKey(attribute.Key))
            {
                types.Add(typeof(Part));
            }
            if (UserAttributeLogic.AssemblyAttributeKeys.ContainsKey(attribute.Key))
            {
                types.Add(typeof(Assembly));
            }

            var groups = new SortedDictionary<string, List<ModelObject>>();
            ModelObjectEnumerator objects = mModel.GetModelObjectSelector().GetAllObjectsWithType(types.ToArray());
            while (objects.MoveNext())
            {
                string value = ReadStatusValue(objects.Current, attribute.Key);
                if (!groups.ContainsKey(value))
                {
                    groups.Add(value, new List<ModelObject>());
                }
                groups[value].Add(objects.Current);
            }

            ModelObjectVisualization.ClearAllTemporaryStates();
            mValuesListView.Items.Clear();
            int index = 0;
            foreach (var group in groups)
            {
                Color colour = group.Key.Length == 0 ? NotSetColour : ValueColours[index++ % ValueColours.Length];
                ModelObjectVisualization.SetTemporaryState(group.Value, colour);
                var item = new ListViewItem(new[] { group.Key.Length == 0 ? "(not set)" : group.Key, string.Empty });
                item.UseItemStyleForSubItems = false;
                item.SubItems[1].BackColor = System.Drawing.Color.FromArgb((int)(colour.Red * 255), (int)(colour.Green * 255), (int)(colour.Blue * 255));
                mValuesListView.Items.Add(item);
            }
        }

        /// <summary>
        /// An attribute of the chosen group; shown with its key, since several display names repeat.
        /// </summary>
        private sealed class AttributeItem
        {
            internal AttributeItem(string key, string name)
            {
                Key = key;
                Name = name;
            }

            internal string Key { get; }

            internal string Name { get; }

            public override string ToString()
            {
                return Name + " (" + Key + ")";
            }
        }
    }
}
