// Stand-in for the Tekla Structures Open API: advanced options, read from options.ini in the model folder, and
// the program's version.
using System;

namespace Tekla.Structures
{
    public static class TeklaStructuresSettings
    {
        public static bool GetAdvancedOption(string variableName, ref string value)
        {
            string option = ModelStore.GetOption(variableName);
            if (option == null)
            {
                return false;
            }
            value = option;
            return true;
        }

        /// <summary>
        /// Reads a TRUE/FALSE option (also 1/0, any letter case); false when it is missing or not a flag.
        /// </summary>
        public static bool GetAdvancedOption(string variableName, ref bool value)
        {
            string option = ModelStore.GetOption(variableName);
            if (option == null || !Array.Exists(new[] { "TRUE", "FALSE", "1", "0" }, flag => flag == option.ToUpperInvariant()))
            {
                return false;
            }
            value = option.ToUpperInvariant() == "TRUE" || option == "1";
            return true;
        }
    }

    public static class TeklaStructuresInfo
    {
        /// <summary>
        /// The stand-in's own fixed version text: there is no installed program to ask.
        /// </summary>
        public static string GetCurrentProgramVersion()
        {
            return "2018 (stand-in)";
        }
    }
}
