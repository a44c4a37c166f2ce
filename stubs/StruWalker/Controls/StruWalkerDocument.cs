// Replacement for the viewer library's document model (stand-in): a review document, written to and read
// from a .bswx file (readable XML, see BswxWriter).
using System;
using System.Collections.Generic;
using System.Drawing;
using AC.Shared.Utility;

namespace AC.Applications.StruWalker.Controls
{
    /// <summary>
    /// A review document: its file version, display settings, units and models.
    /// </summary>
    public class StruWalkerDocument
    {
        /// <summary>
        /// The newest file version this library writes and reads.
        /// </summary>
        internal const byte LatestFileVersion = 16;

        private readonly List<StruWalkerModel> mModels = new List<StruWalkerModel>();

        /// <summary>
        /// The file formats a document can be saved in.
        /// </summary>
        public enum FileFormat
        {
            BSWX,
        }

        /// <summary>
        /// Creates an empty document of file version <paramref name="fileVersion"/> (1 to 16), in
        /// millimetres.
        /// </summary>
        public StruWalkerDocument(byte fileVersion)
        {
            if (fileVersion < 1 || fileVersion > LatestFileVersion)
                throw new ArgumentOutOfRangeException("fileVersion", fileVersion, "Unknown document file version.");
            DocumentFileVersion = fileVersion;
            Units = UnitsOfMeasurement.Millimeters;
        }

        /// <summary>
        /// The file version the document is written as.
        /// </summary>
        public byte DocumentFileVersion { get; private set; }

        /// <summary>
        /// The identifier of the exported project.
        /// </summary>
        public string ModelID { get; set; }

        /// <summary>
        /// The ambient light colour of the viewer.
        /// </summary>
        public Color AmbientColor { get; set; }

        /// <summary>
        /// The colour grids are drawn in.
        /// </summary>
        public Color GridColor { get; set; }

        /// <summary>
        /// Whether the viewer shows the grids.
        /// </summary>
        public bool DisplayGrid { get; set; }

        /// <summary>
        /// The units the document shows values in.
        /// </summary>
        public UnitsOfMeasurement Units { get; set; }

        /// <summary>
        /// The models, in the order they were added.
        /// </summary>
        public IEnumerable<StruWalkerModel> Models
        {
            get { return mModels.AsReadOnly(); }
        }

        /// <summary>
        /// Adds <paramref name="model"/> and makes this document its ParentDocument.
        /// </summary>
        public void AddModel(StruWalkerModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            if (model.ParentDocument != null && model.ParentDocument != this)
                throw new ArgumentException("The model belongs to another document.", "model");
            if (model.ParentDocument == null)
            {
                model.ParentDocument = this;
                mModels.Add(model);
            }
        }

        /// <summary>
        /// Writes the whole document to <paramref name="fileName"/> (replacing it) in
        /// <paramref name="format"/>, followed by <paramref name="additionalData"/> (may be null).
        /// </summary>
        public void SerializeToFile(string fileName, FileFormat format, AdditionalSerialisedData additionalData)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentException("A file name is needed.", "fileName");
            if (format != FileFormat.BSWX)
                throw new NotSupportedException("Unknown file format " + format + ".");
            BswxWriter.Write(this, fileName, additionalData);
        }

        /// <summary>
        /// Reads a document written by SerializeToFile: its settings and, per model, the attribute
        /// definitions, the entities (instance IDs, colours, transforms, typed attribute values, body
        /// attributes and solids, parent entities) and the assemblies (attributes, entities and
        /// parents). Welds are read as plain entities; grids, profiles, attached files and charts are
        /// not read back.
        /// </summary>
        public static StruWalkerDocument LoadFromFile(string fileName)
        {
            return BswxReader.Read(fileName);
        }
    }
}
