// Stand-in for the Tekla Structures Open API: profile names in the model's units. Catalogue profiles keep their
// names; the numbers of a parametric plate profile (mm) are given in inches when XS_IMPERIAL is TRUE.
using System.Globalization;
using System.Text.RegularExpressions;
using Tekla.Structures.Catalogs;

namespace Tekla.Structures.Dialog
{
    public static class ProfileConversion
    {
        public static bool ConvertToCurrentUnits(string profileString, ref string convertedProfileString)
        {
            if (profileString == null)
            {
                return false;
            }
            bool imperial = false;
            TeklaStructuresSettings.GetAdvancedOption("XS_IMPERIAL", ref imperial);
            bool parametric = CatalogFiles.FindProfile(profileString) == null && CatalogFiles.ParsePlate(profileString, out double thickness, out double width);
            convertedProfileString = imperial && parametric
                ? Regex.Replace(profileString, @"\d+(\.\d+)?", number => (double.Parse(number.Value, CultureInfo.InvariantCulture) / 25.4).ToString("0.####", CultureInfo.InvariantCulture))
                : profileString;
            return true;
        }
    }
}
