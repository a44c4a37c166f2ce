/*
 * Reads a material list file and sorts material names into steel, concrete, timber and other lists
 * by their type id. The file is read once in the constructor, and each list is then reduced to
 * distinct names. The properties return the lists themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BIMReview
{
    internal sealed class MaterialLis
    {
        /// <summary>
        /// Type ids are compared as text taken from the file, not parsed as numbers.
        /// </summary>
        private const string SteelTypeId = "1";
        private const string ConcreteTypeId = "2";
        private const string TimberTypeId = "5";
        private const string OtherTypeId = "6";

        private List<string> mSteelMaterials = new List<string>();
        private List<string> mConcreteMaterials = new List<string>();
        private List<string> mTimberMaterials = new List<string>();
        private List<string> mOtherMaterials = new List<string>();

        public MaterialLis(string filePath)
        {
            ReadFile(filePath);
        }

        public List<string> SteelMaterials
        {
            get
            {
                return mSteelMaterials;
            }
        }

        public List<string> ConcreteMaterials
        {
            get
            {
                return mConcreteMaterials;
            }
        }

        public List<string> TimberMaterials
        {
            get
            {
                return mTimberMaterials;
            }
        }

        public List<string> OtherMaterials
        {
            get
            {
                return mOtherMaterials;
            }
        }

        private void ReadFile(string filePath)
        {
            using (FileStream fs = File.OpenRead(filePath))
            {
                // UTF-8 is the fallback; a byte order mark in the file overrides it.
                using (StreamReader reader = new StreamReader(fs, Encoding.UTF8, true, 512))
                {
                    string line = null;

                    while ((line = reader.ReadLine()) != null)
                    {
                        // Only lines starting with MATERIAL_NAME are parsed; every other line is
                        // ignored.
                        if (line.StartsWith("MATERIAL_NAME"))
                        {
                            string[] lineSplit = line.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                            // The name is the last space-separated token of the first semicolon
                            // field, with quotes removed. For MATERIAL_NAME "A1" ; TYPE 2 the name
                            // is A1 and the type is "2".
                            string materialName = lineSplit[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Last().Replace("\"", string.Empty);

                            string materialType = lineSplit[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Last();

                            switch (materialType)
                            {
                                case SteelTypeId:

                                    mSteelMaterials.Add(materialName);
                                    break;
                                case ConcreteTypeId:

                                    mConcreteMaterials.Add(materialName);
                                    break;

                                case TimberTypeId:

                                    mTimberMaterials.Add(materialName);
                                    break;

                                // Any type id other than 1, 2 or 5, including 6, goes to the other
                                // list.
                                default:
                                case OtherTypeId:

                                    mOtherMaterials.Add(materialName);
                                    break;
                            }
                        }
                    }
                }
            }

            // Duplicates are removed with the default case-sensitive comparison, so names
            // differing only in case are both kept.
            mSteelMaterials = mSteelMaterials.Distinct().ToList();
            mConcreteMaterials = mConcreteMaterials.Distinct().ToList();
            mTimberMaterials = mTimberMaterials.Distinct().ToList();
            mOtherMaterials = mOtherMaterials.Distinct().ToList();
        }
    }
}
