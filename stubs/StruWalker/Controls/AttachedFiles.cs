// Replacement for the viewer library's document model (stand-in): the drawing and NC (CAM) files attached
// to a model.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// A drawing file (dxf, dwg or pdf) attached to a model.
    /// </summary>
    public class DrawingFile
    {
        /// <summary>
        /// What the drawing shows; 0 is no type.
        /// </summary>
        public enum DrawingType
        {
            Part = 1,
            Assembly = 2,
            GA = 3,
            Multi = 4,
        }

        internal DrawingFile(string fullPath, DrawingType type)
        {
            FullPath = fullPath;
            Type = type;
        }

        internal string FullPath { get; private set; }

        internal DrawingType Type { get; private set; }
    }

    /// <summary>
    /// The drawing files of a model, one per full path.
    /// </summary>
    public class DrawingsContainer
    {
        private readonly List<DrawingFile> mFiles = new List<DrawingFile>();

        internal DrawingsContainer()
        {
        }

        internal IList<DrawingFile> Files
        {
            get { return mFiles; }
        }

        /// <summary>
        /// Returns the file attached under <paramref name="fullPath"/> (compared ignoring case),
        /// attaching it with <paramref name="drawingType"/> when it is new.
        /// </summary>
        public DrawingFile GetOrAddDXFFile(string fullPath, DrawingFile.DrawingType drawingType)
        {
            if (string.IsNullOrEmpty(fullPath))
                throw new ArgumentException("A drawing file needs a path.", "fullPath");
            DrawingFile file = mFiles.FirstOrDefault(f => string.Equals(f.FullPath, fullPath, StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                file = new DrawingFile(fullPath, drawingType);
                mFiles.Add(file);
            }
            return file;
        }
    }

    /// <summary>
    /// The NC (CAM) files of a model as (directory, file name), each kept once.
    /// </summary>
    public class CamFileContainer
    {
        private readonly List<Tuple<string, string>> mFiles = new List<Tuple<string, string>>();

        internal CamFileContainer()
        {
        }

        internal IList<Tuple<string, string>> Files
        {
            get { return mFiles; }
        }

        /// <summary>
        /// Attaches the file <paramref name="fileName"/> of <paramref name="directory"/>; a file
        /// already attached (compared ignoring case) is not added again.
        /// </summary>
        public void AddCamFile(string directory, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("An NC file needs a name.", "fileName");
            directory = directory ?? string.Empty;
            if (!mFiles.Any(f => string.Equals(f.Item1, directory, StringComparison.OrdinalIgnoreCase)
                                 && string.Equals(f.Item2, fileName, StringComparison.OrdinalIgnoreCase)))
                mFiles.Add(Tuple.Create(directory, fileName));
        }
    }
}
