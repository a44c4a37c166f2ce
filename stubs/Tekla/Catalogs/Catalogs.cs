// Stand-in for the Tekla Structures Open API catalogues. The profile catalogue is profiles.xml and the material
// catalogue materials.xml in the model folder (as the program would have exported them there):
//   <Profiles><Profile Name Type ProfileItemType ProfileItemSubType><Parameter Symbol Value/>...</Profile></Profiles>
//   <Materials><Material MaterialName Type Density/></Materials>   (Density in kg/m3)
// Plate profiles "PL<thickness>[*<width>]" are parametric, not catalogue entries.
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Tekla.Structures.Catalogs
{
    /// <summary>
    /// Look-ups in the catalogue files, shared by the catalogue classes and the derived report properties.
    /// </summary>
    internal static class CatalogFiles
    {
        private static readonly Regex PlateProfile = new Regex(@"^PL(?<t>\d+(\.\d+)?)(\*(?<b>\d+(\.\d+)?))?$");

        /// <summary>
        /// The catalogue entry of the profile, or null.
        /// </summary>
        internal static XElement FindProfile(string name)
        {
            XElement root = ModelStore.LoadFile("profiles.xml");
            return root == null ? null : root.Elements("Profile").FirstOrDefault(profile => (string)profile.Attribute("Name") == name);
        }

        /// <summary>
        /// The catalogue entry of the material, or null.
        /// </summary>
        internal static XElement FindMaterial(string name)
        {
            XElement root = ModelStore.LoadFile("materials.xml");
            return root == null ? null : root.Elements("Material").FirstOrDefault(material => (string)material.Attribute("MaterialName") == name);
        }

        /// <summary>
        /// The value of a parameter of a catalogue profile (0 when it has none of that symbol).
        /// </summary>
        internal static double Parameter(XElement profile, string symbol)
        {
            XElement parameter = profile == null ? null : profile.Elements("Parameter").FirstOrDefault(candidate => (string)candidate.Attribute("Symbol") == symbol);
            return parameter == null ? 0 : (double)parameter.Attribute("Value");
        }

        /// <summary>
        /// Thickness and width of a parametric plate profile "PL20" or "PL20*200" (width 0 when not given).
        /// </summary>
        internal static bool ParsePlate(string profileString, out double thickness, out double width)
        {
            Match match = PlateProfile.Match(profileString ?? string.Empty);
            thickness = match.Success ? double.Parse(match.Groups["t"].Value, System.Globalization.CultureInfo.InvariantCulture) : 0;
            width = match.Groups["b"].Success ? double.Parse(match.Groups["b"].Value, System.Globalization.CultureInfo.InvariantCulture) : 0;
            return match.Success;
        }
    }

    public class CatalogHandler
    {
        /// <summary>
        /// The materials of the material catalogue.
        /// </summary>
        public MaterialItemEnumerator GetMaterialItems()
        {
            XElement root = ModelStore.LoadFile("materials.xml");
            var items = root == null ? new MaterialItem[0] : root.Elements("Material").Select(element =>
            {
                var item = new MaterialItem();
                ModelStore.ReadValues(item, element);
                return item;
            }).ToArray();
            return new MaterialItemEnumerator(items);
        }
    }

    public class MaterialItemEnumerator
    {
        private readonly MaterialItem[] mItems;
        private int mIndex = -1;

        internal MaterialItemEnumerator(MaterialItem[] items)
        {
            mItems = items;
        }

        public MaterialItem Current
        {
            get { return mIndex >= 0 && mIndex < mItems.Length ? mItems[mIndex] : null; }
        }

        public bool MoveNext()
        {
            return ++mIndex < mItems.Length;
        }
    }

    /// <summary>
    /// A material of the catalogue.
    /// </summary>
    public class MaterialItem
    {
        public enum MaterialItemTypeEnum
        {
            MATERIAL_STEEL,
            MATERIAL_CONCRETE
        }

        public string MaterialName { get; set; }

        public MaterialItemTypeEnum Type { get; set; }
    }

    /// <summary>
    /// A profile of the catalogue: its kind and sub-kind.
    /// </summary>
    public class ProfileItem
    {
        public enum ProfileItemTypeEnum
        {
            PROFILE_UNKNOWN,
            PROFILE_I,
            PROFILE_L,
            PROFILE_U,
            PROFILE_C,
            PROFILE_T,
            PROFILE_P,
            PROFILE_PD
        }

        public enum ProfileItemSubTypeEnum
        {
            PROFILE_UNKNOWN,
            PROFILE_I_HOT_ROLLED,
            PROFILE_PD_HOT_ROLLED
        }

        public ProfileItemTypeEnum ProfileItemType { get; set; }

        public ProfileItemSubTypeEnum ProfileItemSubType { get; set; }
    }

    /// <summary>
    /// A fixed-dimension profile of the catalogue with its parameters.
    /// </summary>
    public class LibraryProfileItem : ProfileItem
    {
        /// <summary>
        /// The ProfileItemParameter of each dimension.
        /// </summary>
        public ArrayList aProfileItemParameters = new ArrayList();

        /// <summary>
        /// Reads the catalogue profile of that name; false (and nothing read) when the catalogue has none.
        /// </summary>
        public bool Select(string profileName)
        {
            XElement profile = CatalogFiles.FindProfile(profileName);
            if (profile == null)
            {
                return false;
            }
            ModelStore.ReadValues(this, profile);
            aProfileItemParameters = new ArrayList(profile.Elements("Parameter").Select(element =>
            {
                var parameter = new ProfileItemParameter();
                ModelStore.ReadValues(parameter, element);
                return parameter;
            }).ToArray());
            return true;
        }
    }

    /// <summary>
    /// One dimension of a catalogue profile (mm).
    /// </summary>
    public class ProfileItemParameter
    {
        public string Symbol { get; set; }

        public double Value { get; set; }
    }
}
