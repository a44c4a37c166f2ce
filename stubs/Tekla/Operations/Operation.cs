// Stand-in for the Tekla Structures Open API: running a macro is recorded in host.log, not imitated.
using System;
using System.IO;
using System.Linq;

namespace Tekla.Structures.Model.Operations
{
    public static class Operation
    {
        /// <summary>
        /// Looks for the macro in the modeling folder of each XS_MACRO_DIRECTORY entry, as Tekla does, and
        /// records the run; false when no such macro file exists.
        /// </summary>
        public static bool RunMacro(string fileName)
        {
            string directories = ModelStore.GetOption("XS_MACRO_DIRECTORY") ?? string.Empty;
            string macro = directories.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(directory => Path.Combine(directory, "modeling", fileName))
                .FirstOrDefault(File.Exists);
            if (macro == null)
            {
                return false;
            }
            ModelStore.Record("RunMacro " + macro);
            return true;
        }
    }
}
