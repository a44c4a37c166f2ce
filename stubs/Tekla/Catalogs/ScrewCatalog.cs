// Stand-in for the Tekla Structures bolt catalogue: screwdb.db of the model folder, a binary file of three int32
// (code page, record count, record size) and one byte, then the records (record size + 1 bytes each): name
// (NUL-ended) at 0, length at +44, diameter at +48, standard (NUL-ended) at +52, kind code at +80 (1 hexagon
// bolt, 2 cup, 3 countersunk, 45 stud, 101 nut, 201 washer), weight at record size - 28, the inner diameter of
// washers and nuts at record size - 16. A bolt standard is an assembly: its bolt, nut and washer records share
// the standard's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Tekla.Structures.Catalogs
{
    /// <summary>
    /// One fastener of the catalogue.
    /// </summary>
    internal class ScrewRecord
    {
        internal const int NutCode = 101;
        internal const int WasherCode = 201;

        internal string Name;
        internal string Standard;
        internal int Code;
        internal double Diameter;
        internal double Length;
        internal double Weight;
        internal double InnerDiameter;
    }

    internal static class ScrewCatalog
    {
        private const string FileName = "screwdb.db";
        private static string mLoadedFile;
        private static DateTime mLoadedTime;
        private static List<ScrewRecord> mRecords = new List<ScrewRecord>();

        /// <summary>
        /// The first record of the standard and diameter whose kind code passes the test (bolts and studs have
        /// codes under 100), or null.
        /// </summary>
        internal static ScrewRecord Find(string standard, double diameter, Func<int, bool> code)
        {
            return Records().FirstOrDefault(record => record.Standard == standard && Math.Abs(record.Diameter - diameter) < 0.01 && code(record.Code));
        }

        private static List<ScrewRecord> Records()
        {
            string file = ModelStore.Folder == null ? null : Path.Combine(ModelStore.Folder, FileName);
            if (file == null || !File.Exists(file))
            {
                return new List<ScrewRecord>();
            }
            if (file != mLoadedFile || File.GetLastWriteTimeUtc(file) != mLoadedTime)
            {
                mRecords = Read(File.ReadAllBytes(file));
                mLoadedFile = file;
                mLoadedTime = File.GetLastWriteTimeUtc(file);
            }
            return mRecords;
        }

        private static List<ScrewRecord> Read(byte[] data)
        {
            int count = BitConverter.ToInt32(data, 4);
            int size = BitConverter.ToInt32(data, 8);
            var records = new List<ScrewRecord>();
            for (int i = 0, start = 13; i < count; i++, start += size + 1)
            {
                records.Add(new ScrewRecord
                {
                    Name = Text(data, start, 40),
                    Length = BitConverter.ToSingle(data, start + 44),
                    Diameter = BitConverter.ToSingle(data, start + 48),
                    Standard = Text(data, start + 52, 28),
                    Code = data[start + 80],
                    Weight = BitConverter.ToSingle(data, start + size - 28),
                    InnerDiameter = BitConverter.ToSingle(data, start + size - 16)
                });
            }
            return records;
        }

        private static string Text(byte[] data, int start, int length)
        {
            int end = Array.IndexOf(data, (byte)0, start, length);
            return Encoding.ASCII.GetString(data, start, (end < 0 ? start + length : end) - start);
        }
    }
}
