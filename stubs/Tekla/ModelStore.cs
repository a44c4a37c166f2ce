// Stand-in for the Tekla Structures model database. The open model is a folder named by the environment
// variable TEKLA_STANDIN_MODEL; its objects are kept in the folder's model.xml, its advanced options in
// options.ini, the user interface selection in selection.txt, and what only the real program can do
// (macros, redraws, temporary colours) is recorded as lines of host.log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Tekla.Structures
{
    /// <summary>
    /// The model folder and its files, shared by every Open API class of the stand-in.
    /// </summary>
    internal static class ModelStore
    {
        internal const string ModelFolderVariable = "TEKLA_STANDIN_MODEL";
        internal const string ModelFileName = "model.xml";

        private static XDocument mDocument;
        private static string mLoadedFile;
        private static DateTime mLoadedTime;

        /// <summary>
        /// The full path of the open model folder, or null when the setting is not given.
        /// </summary>
        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(ModelFolderVariable);
                return string.IsNullOrEmpty(folder) ? null : Path.GetFullPath(folder);
            }
        }

        internal static bool IsOpen
        {
            get { return Folder != null && File.Exists(Path.Combine(Folder, ModelFileName)); }
        }

        /// <summary>
        /// The root element of the model file, read again whenever another process has saved it.
        /// </summary>
        internal static XElement Root
        {
            get
            {
                string file = Path.Combine(Folder, ModelFileName);
                DateTime time = File.GetLastWriteTimeUtc(file);
                if (mDocument == null || mLoadedFile != file || mLoadedTime != time)
                {
                    mDocument = XDocument.Load(file);
                    mLoadedFile = file;
                    mLoadedTime = time;
                }
                return mDocument.Root;
            }
        }

        internal static void Save()
        {
            mDocument.Save(mLoadedFile);
            mLoadedTime = File.GetLastWriteTimeUtc(mLoadedFile);
        }

        /// <summary>
        /// The elements of the model file that are model objects: those with an ID.
        /// </summary>
        internal static IEnumerable<XElement> Objects
        {
            get { return Root.Descendants().Where(element => element.Attribute("ID") != null); }
        }

        internal static XElement FindById(int id)
        {
            string text = id.ToString(CultureInfo.InvariantCulture);
            return Objects.FirstOrDefault(element => (string)element.Attribute("ID") == text);
        }

        internal static XElement FindByGuid(Guid guid)
        {
            return Objects.FirstOrDefault(element => element.Attribute("GUID") != null && Guid.Parse((string)element.Attribute("GUID")) == guid);
        }

        /// <summary>
        /// Reads NAME=value lines of options.ini; %VARIABLE% references are expanded as Tekla expands them.
        /// </summary>
        internal static string GetOption(string name)
        {
            string file = Path.Combine(Folder ?? string.Empty, "options.ini");
            if (Folder == null || !File.Exists(file))
            {
                return null;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                int equals = line.IndexOf('=');
                if (equals > 0 && line.Substring(0, equals).Trim() == name)
                {
                    return Environment.ExpandEnvironmentVariables(line.Substring(equals + 1).Trim());
                }
            }
            return null;
        }

        /// <summary>
        /// Records in host.log what only the real program would do.
        /// </summary>
        internal static void Record(string line)
        {
            if (Folder != null)
            {
                File.AppendAllText(Path.Combine(Folder, "host.log"), line + Environment.NewLine);
            }
        }

        internal static string SelectionFile
        {
            get { return Path.Combine(Folder, "selection.txt"); }
        }
    }
}
