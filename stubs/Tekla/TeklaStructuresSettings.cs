// Stand-in for the Tekla Structures Open API: advanced options, read from options.ini in the model folder.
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
    }
}
