// Stand-in for the Tekla Structures model database. The open model is a folder named by the environment
// variable TEKLA_STANDIN_MODEL; its objects are kept in the folder's model.xml, its advanced options in
// options.ini, the user interface selection in selection.txt, and what only the real program can do
// (macros, redraws, temporary colours) is recorded as lines of host.log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Tekla.Structures.Geometry3d;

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
        private static readonly Dictionary<string, Tuple<DateTime, XElement>> mFiles = new Dictionary<string, Tuple<DateTime, XElement>>();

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

        /// <summary>
        /// Saves the loaded model file (nothing to save when it was never loaded).
        /// </summary>
        internal static void Save()
        {
            if (mDocument == null)
            {
                return;
            }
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
        /// Reads NAME=value lines of options.ini; %VARIABLE% references to set environment variables named XS...
        /// or TEKLA... are expanded as Tekla expands them, any other %text% (a plot file name template) is kept.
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
                    return Regex.Replace(line.Substring(equals + 1).Trim(), "%((?:XS|TEKLA)[A-Za-z0-9_]*)%",
                        match => Environment.GetEnvironmentVariable(match.Groups[1].Value) ?? match.Value);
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

        /// <summary>
        /// The root element of an XML file of the model folder (a catalogue), or null when there is no such file;
        /// read again when the file changes.
        /// </summary>
        internal static XElement LoadFile(string fileName)
        {
            string file = Folder == null ? null : Path.Combine(Folder, fileName);
            if (file == null || !File.Exists(file))
            {
                return null;
            }
            DateTime time = File.GetLastWriteTimeUtc(file);
            if (!mFiles.TryGetValue(file, out Tuple<DateTime, XElement> loaded) || loaded.Item1 != time)
            {
                loaded = Tuple.Create(time, XElement.Load(file));
                mFiles[file] = loaded;
            }
            return loaded.Item2;
        }

        /// <summary>
        /// The model object IDs listed (separated by spaces) in an attribute of the element.
        /// </summary>
        internal static IEnumerable<int> Ids(XElement element, string attributeName)
        {
            string text = (string)element.Attribute(attributeName) ?? string.Empty;
            return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(id => int.Parse(id, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A point written as "x y z"; null when the attribute is missing.
        /// </summary>
        internal static Point ParsePoint(string text)
        {
            if (text == null)
            {
                return null;
            }
            double[] values = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(value => double.Parse(value, CultureInfo.InvariantCulture)).ToArray();
            return new Point(values[0], values[1], values[2]);
        }

        /// <summary>
        /// A point written as X, Y and Z attributes of the element (a missing one is 0).
        /// </summary>
        internal static Point ElementPoint(XElement element)
        {
            return new Point((double?)element.Attribute("X") ?? 0, (double?)element.Attribute("Y") ?? 0, (double?)element.Attribute("Z") ?? 0);
        }

        /// <summary>
        /// Sets each public settable property of simple type (text, number, flag, date, enum) from the element's
        /// attribute of the same name, where there is one.
        /// </summary>
        internal static void ReadValues(object target, XElement element)
        {
            if (element == null)
            {
                return;
            }
            foreach (PropertyInfo property in SimpleProperties(target))
            {
                string text = (string)element.Attribute(property.Name);
                if (text != null)
                {
                    Type type = property.PropertyType;
                    object value = type.IsEnum ? Enum.Parse(type, text) : type == typeof(DateTime) ? DateTime.Parse(text, CultureInfo.InvariantCulture) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                    property.SetValue(target, value, null);
                }
            }
        }

        private static IEnumerable<PropertyInfo> SimpleProperties(object target)
        {
            return target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => property.CanWrite && property.GetSetMethod() != null)
                .Where(property => property.PropertyType.IsPrimitive || property.PropertyType.IsEnum || property.PropertyType == typeof(string) || property.PropertyType == typeof(DateTime));
        }
    }
}
