using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BIMReview.Tests
{
    /// <summary>
    /// A temporary copy of examples/model, opened as the stand-in host's model for the lifetime of the object.
    /// </summary>
    internal sealed class TestModel : IDisposable
    {
        internal static readonly string RepositoryRoot = FindRepositoryRoot();

        internal TestModel()
        {
            Folder = Path.Combine(Path.GetTempPath(), "bimreview-test-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(RepositoryRoot, "examples", "model"), Folder);
            Environment.SetEnvironmentVariable("TEKLA_STANDIN_MODEL", Folder);
        }

        internal string Folder { get; }

        internal string Name
        {
            get { return Path.GetFileName(Folder); }
        }

        /// <summary>
        /// A private field of a form (a control made by its designer code).
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Opens a combo box's list as the user does, raising its DropDown event.
        /// </summary>
        internal static void DropDown(ComboBox combo)
        {
            typeof(ComboBox).GetMethod("OnDropDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(combo, new object[] { EventArgs.Empty });
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("TEKLA_STANDIN_MODEL", null);
            Directory.Delete(Folder, true);
        }

        private static void Copy(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }
            foreach (string directory in Directory.GetDirectories(source))
            {
                Copy(directory, Path.Combine(target, Path.GetFileName(directory)));
            }
        }

        private static string FindRepositoryRoot()
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(directory, "BIMReview.sln")))
            {
                directory = Path.GetDirectoryName(directory.TrimEnd(Path.DirectorySeparatorChar));
            }
            return directory;
        }
    }
}
