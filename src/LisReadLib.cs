using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BIMReview
{
    /// <summary>
    /// Provides read-only access to a Lis humdatabase. It provides access to 
    /// lists of distinct screw types (bolts, washers, nuts) defined in a lis humdatabase
    /// </summary>
    internal sealed class ScrewDbLis
    {
        /// <summary>
        /// List of bolt types
        /// </summary>
        private List<string> mBoltTypes = new List<string>();

        /// <summary>
        /// List of washer types
        /// </summary>
        private List<string> mWasherTypes = new List<string>();

        /// <summary>
        /// List of nut types
        /// </summary>
        private List<string> mNutTypes = new List<string>();

        /// <summary>
        /// Constant indicating type 1 in lis-file - Bolt
        /// </summary>
        private static readonly int BoltTypeId = 1;

        /// <summary>
        /// Constant indicating type 201 in lis-file - Washer
        /// </summary>
        private static readonly int WasherTypeId = 201;

        /// <summary>
        /// Constant indicating type 101 in lis-file - Nut
        /// </summary>
        private static readonly int NutTypeId = 101;

        /// <summary>
        /// Constant indicating type 301 in lis-file - Stud
        /// </summary>
        private static readonly int StudTypeId = 301;


        /// <summary>
        /// Constructor. Loads a lis humdatabase from assigned path.
        /// </summary>
        /// <param name="filePath"></param>
        public ScrewDbLis(string filePath)
        {
            // Any failure to open or parse the file propagates out of the constructor, so no
            // half-filled instance is ever returned.
            ReadFile(filePath);
        }




        /// <summary>
        /// All three properties hand out the live lists, so a caller's changes alter the data this
        /// instance holds.
        /// </summary>
        public List<string> BoltTypes
        {
            get
            {
                return mBoltTypes;
            }
        }


        public List<string> WasherTypes
        {
            get 
            {
                return mWasherTypes;
            }
        }

        public List<string> NutTypes
        {
            get
            {
                return mNutTypes;
            }
        }


        /// <summary>
        /// Parses assigned lis-file (Strucad screw database) to extract lists of distinct screw types (bolts, washers, nuts)
        /// </summary>
        /// <param name="filePath"></param>
        private void ReadFile(string filePath)
        {
            
            // Lines outside a STARTLIST…ENDLIST block are skipped, and several such blocks in one
            // file are all read.
            bool readingData = false;       //flag which indicates, whether we are in a valid portion of file (between keywords StartList and EndList)

            // UTF-8 is the fallback; a byte order mark in the file picks the encoding instead.
            using (FileStream fs = File.OpenRead(filePath))
				using (StreamReader reader = new StreamReader(fs, Encoding.UTF8, true, 512))
				{
					string line;
					// Keywords must match the whole line exactly, with the same case and no
					// surrounding spaces.
					while ((line = reader.ReadLine()) != null)
					{
						if (readingData)
						{
							//we are in a valid portion of file with screw data -> read data
							
							if (line == "ENDLIST")
							{
								readingData = false;		//end of valid portion, stop reading data
							}
							else
							{
								// The separator includes the spaces on both sides, and empty
								// entries are dropped, so an empty field shifts every later index
								// down by one. A line with fewer than five fields, or a
								// non-numeric fifth field, throws and stops the whole read.
								string[] lineData = line.Split(new string[] { " , " }, StringSplitOptions.RemoveEmptyEntries);
								
								//5th data item (recno 4 according to StrucadScrewDbDataReader script) represents screw type
								//1 - bolt, 
								//201 - washer,
								//101 - nut,
								//301 - stud
								//standard Tekla bolts has also more options: BoltCup, BoltXOX, BoltCSKH, ...
								
								int screwType = Int32.Parse(lineData[4]);
								

								//add name of bolt type to list of bolts if it's not there already
								//screw.Name ~ Name
								if (screwType < StudTypeId)
								{
                                    // Tests run from the highest threshold down, so the codes fall
                                    // into ranges: 201–300 washer, 101–200 nut, 1–100 bolt. Codes
                                    // of 301 and above, and zero or negative codes, are ignored.
                                    if (screwType >= WasherTypeId)
                                       mWasherTypes.Add(lineData[3]);  
                                    else if (screwType >= NutTypeId)
                                        mNutTypes.Add(lineData[3]);
                                    else if (screwType >= BoltTypeId)
                                        mBoltTypes.Add(lineData[3]);
								}
							}
						}
						else if (line == "STARTLIST")
						{
							//we are not inside a valid portion of the file and found keyword StartList indicating a new valid portion
							readingData = true;		//start of valid portion, start reading data
						}
					}
				}
            
            //eliminate found duplicates
            mBoltTypes = mBoltTypes.Distinct().ToList();
            // Duplicates are found by ordinal, case-sensitive comparison, so names that differ
            // only in case are both kept.
            mWasherTypes = mWasherTypes.Distinct().ToList();
            mNutTypes = mNutTypes.Distinct().ToList();
        }
    }

    /// <summary>
    /// Fields shared by every fastener record in the binary database; the subclasses add the fields
    /// for each kind.
    /// </summary>
    internal class ScrewItem
    {
        internal string Name { get; set; }
        internal string Standard { get; set; }
        internal float Diameter { get; set; }
        internal float Length { get; set; }
        internal float Weight { get; set; }

        internal ScrewItem(string name, string standard, float diameter, float length, float weight)
        {
            Name = name;
            Standard = standard;
            Diameter = diameter;
            Length = length;
            Weight = weight;
        }

        public override string ToString()
        {
            return String.Format("Name = {0} ; Standard = {1} ; Diameter = {2} ; Length = {3}; Weight = {4}", Name, Standard, Diameter, Length, Weight);
        }

        /// <summary>
        /// Načte záznamy. 
        /// </summary>
        /// <param name="fileName">název souboru</param>
        /// <returns></returns>
        internal static bool ReadScrewDBFile(string fileName, List<BoltItem> boltList, List<NutItem> nutList, List<StudItem> studList, List<WasherItem> washerList)
        {
            //dbf file structure
            //string 40
            //char
            //int 4
            //int 4
            //int 4
            //string 40
            //string 20
            //float 4
            //float 4
            //float 4
            //int 1
            //Bolt: float (4) float (4) float (4) float (4) float (4) float (4)
            //Nut: float (4) float (4) float (4) float (4) float (4)
            //Stud: float (4) float (4)
            //Washer: float (4) float (4) float (4) float (4)
            //====================================
            //40+1+4+4+4+40+20+4+4+4+1+24=150
            //40+1+4+4+4+40+20+4+4+4+1+20=146
            //40+1+4+4+4+40+20+4+4+4+1+12=138
            //40+1+4+4+4+40+20+4+4+4+1+16=142

            bool allBolts = false;

            // Encoding.Default is the system ANSI code page, and ReadChar decodes the name and
            // standard with it.
            using (System.IO.Stream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            using (System.IO.BinaryReader binReader = new System.IO.BinaryReader(stream, Encoding.Default))
            {

                // Records start after three 4-byte header integers plus one more byte (12 + 1 =
                // 13). Each record is typeBytes + 1 bytes long, so with 116 the second record
                // starts at 13 + 117 = 130.
                int offset = 13;
                char[] nameChar = new char[40];

                // The header holds three little-endian Int32 values at bytes 0, 4 and 8.
                int charByte = binReader.ReadInt32();
                int totalBolts = binReader.ReadInt32();
                int typeBytes = binReader.ReadInt32();

                // Every pass either adds exactly one item to one list or throws, so the loop reads
                // totalBolts records. The lists must be empty on entry, because items already in
                // them count toward the total. A file shorter than the count throws
                // EndOfStreamException.
                while (boltList.Count + nutList.Count + studList.Count + washerList.Count < totalBolts)   //načteme šrouby v cyklu dokud nenačteme celý obsah souboru
                {
                    // Each field is read at an absolute position from the record start, so the
                    // reads need not follow file order, and however many bytes ReadChar consumes
                    // does not move later fields.
                    binReader.BaseStream.Position = offset;

                    // The name has at most 40 characters and ends at the first NUL; without a NUL
                    // all 40 are kept.
                    int pos = 40;
                    for (int i = 0; i < 40; i++)
                    {
                        nameChar[i] = binReader.ReadChar();

                        if (nameChar[i] == 0)
                        {
                            pos = i;
                            break;
                        }
                    }
                    string boltName = new string(nameChar, 0, pos);             //jméno sroubu

                    // The 116-byte layout puts length, diameter and standard 12 bytes later than
                    // the 88-byte layout: +44/+48/+52 instead of +32/+36/+40.
                    if (typeBytes == 88)    //pro nově načtené prvky je vždy = 116
                        binReader.BaseStream.Position = offset + 32;
                    else if (typeBytes == 116)
                        binReader.BaseStream.Position = offset + 44;
                    float boltLength = binReader.ReadSingle();

                    if (typeBytes == 88)        //pro nově načtené prvky je vždy = 116
                        binReader.BaseStream.Position = offset + 36;
                    else if (typeBytes == 116)
                        binReader.BaseStream.Position = offset + 48;
                    float boltDiam = binReader.ReadSingle();

                    if (typeBytes == 88)        //pro nově načtené prvky je vždy = 116
                        binReader.BaseStream.Position = offset + 40;
                    else if (typeBytes == 116)
                        binReader.BaseStream.Position = offset + 52;


                    //založíme řetězec pro jméno normy
                    pos = 18;
                    // If no NUL turns up within 40 characters, only the first 18 are kept.
                    for (int i = 0; i < 40; i++)
                    {
                        nameChar[i] = binReader.ReadChar();

                        if (nameChar[i] == 0)
                        {
                            pos = i;
                            break;
                        }
                    }
                    string boltStandard = new string(nameChar, 0, pos);         //jméno normy

                    //čtení offsetu nových parametrů
                    binReader.BaseStream.Position = offset + typeBytes - 28;
                    // Tail fields sit at fixed distances back from the record end. With typeBytes
                    // 116 the type byte is at +80, weight at +88, and the last float at +108,
                    // ending at +111.
                    float weight = binReader.ReadSingle();

                    //čtení offsetu typu šroubu
                    binReader.BaseStream.Position = offset + typeBytes - 36;
                    ScrewItemType t = ScrewItemType.Unknown;
                    // Any type code not listed throws, which aborts the whole read. Items added
                    // before that stay in the lists.
                    int typeByte = binReader.ReadByte();
                    switch (typeByte)
                    {
                        case 1:
                            t = ScrewItemType.BoltXOX;
                            break;
                        case 2:
                            t = ScrewItemType.BoltCup;
                            break;
                        case 3:
                            t = ScrewItemType.BoltCSK;
                            break;
                        case 45:
                            t = ScrewItemType.Stud;
                            break;
                        case 101:
                            t = ScrewItemType.Nut;
                            break;
                        case 201:
                            t = ScrewItemType.Washer;
                            break;
                        default:
                            throw new NotImplementedException();
                    }


                    // Only bolts keep their head type; the other kinds are identified by the list
                    // they go into.
                    if (t == ScrewItemType.BoltCSK || t == ScrewItemType.BoltCup || t == ScrewItemType.BoltXOX)
                    {
                        //šroub
                        //http://www.cadmaster.ru/tekla/structures_14/new/models/en/m_misc_db.html
                        BoltItem sItem = new BoltItem(boltName, boltStandard, boltDiam, boltLength, weight);
                        sItem.Type = t;
                        boltList.Add(sItem);

                        //další offset obsahuje přídavek na navrtání otvoru
                        binReader.BaseStream.Position = offset + typeBytes - 28;
                        sItem.AddDist = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 24;
                        sItem.TopThick = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 20;
                        sItem.ThreadLen = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 16;
                        sItem.WasherTol = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 12;
                        sItem.SpanSize = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 8;
                        sItem.TopDiam = binReader.ReadSingle();
                    }
                    // Nuts and washers use the same slots at −24, −20 and −16. The slot at −12 is
                    // read as SpanSize for nuts and as OuterDiam for washers.
                    if (t == ScrewItemType.Nut)
                    {
                        //matky
                        NutItem nItem = new NutItem(boltName, boltStandard, boltDiam, boltLength, weight);
                        nutList.Add(nItem);

                        binReader.BaseStream.Position = offset + typeBytes - 24;
                        nItem.CalcThick = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 20;
                        nItem.RealThick = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 16;
                        nItem.InnerDiam = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 12;
                        nItem.SpanSize = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 8;
                        nItem.TopDiam = binReader.ReadSingle();
                    }
                    // Studs read only the slots at −24 and −8.
                    if (t == ScrewItemType.Stud)
                    {
                        //trny
                        StudItem tItem = new StudItem(boltName, boltStandard, boltDiam, boltLength, weight);
                        studList.Add(tItem);

                        binReader.BaseStream.Position = offset + typeBytes - 24;
                        tItem.TopThick = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 8;
                        tItem.TopDiam = binReader.ReadSingle();
                    }
                    if (t == ScrewItemType.Washer)
                    {
                        //podložky
                        WasherItem wItem = new WasherItem(boltName, boltStandard, boltDiam, boltLength, weight);
                        washerList.Add(wItem);

                        binReader.BaseStream.Position = offset + typeBytes - 24;
                        wItem.CalcThick = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 20;
                        wItem.RealThick = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 16;
                        wItem.InnerDiam = binReader.ReadSingle();
                        binReader.BaseStream.Position = offset + typeBytes - 12;
                        wItem.OuterDiam = binReader.ReadSingle();
                    }

                    //změna offsetu na další položku v datech       
                    offset += typeBytes + 1;
                }

                // The loop stops as soon as the total is reached, so this is false only when the
                // lists already held more than totalBolts items on entry.
                if (totalBolts == boltList.Count + nutList.Count + studList.Count + washerList.Count)
                    allBolts = true;
            }

            return allBolts;
        }
    }


    /// <summary>
    /// Bolt record: head, thread and washer-tolerance data, plus the head type.
    /// </summary>
    internal class BoltItem : ScrewItem
    {
        internal BoltItem(string name, string standard, float diameter, float length, float weight) : base(name, standard, diameter, length, weight)
        {
        }

        internal float AddDist { get; set; }
        internal float TopThick { get; set; }
        internal float ThreadLen { get; set; }
        internal float WasherTol { get; set; }
        internal float SpanSize { get; set; }
        internal float TopDiam { get; set; }
        internal ScrewItemType Type { get; set; }


        public override string ToString()
        {
            string retVal = base.ToString();
            retVal += String.Format("; AddDist = {0} ; TopThick = {1} ; ThreadLen = {2} ; WasherTol = {3} ; SpanSize = {4} ; TopDiam = {5}", AddDist, TopThick, ThreadLen, WasherTol, SpanSize, TopDiam);
            return retVal;
        }
    }

    /// <summary>
    /// Nut record: thickness, inner diameter, span size and top diameter.
    /// </summary>
    internal class NutItem : ScrewItem
    {
        internal NutItem(string name, string standard, float diameter, float length, float weight) : base(name, standard, diameter, length, weight)
        {
        }

        internal float CalcThick { get; set; }
        internal float RealThick { get; set; }
        internal float InnerDiam { get; set; }
        internal float SpanSize { get; set; }
        internal float TopDiam { get; set; }

        public override string ToString()
        {
            string retVal = base.ToString();
            retVal += String.Format("; CalcThick = {0} ; RealThick = {1} ; InnerDiam = {2} ; SpanSize = {3} ; TopDiam = {4}", CalcThick, RealThick, InnerDiam, SpanSize, TopDiam);
            return retVal;
        }
    }

    /// <summary>
    /// Stud record: top thickness and top diameter only.
    /// </summary>
    internal class StudItem : ScrewItem
    {
        internal StudItem(string name, string standard, float diameter, float length, float weight) : base(name, standard, diameter, length, weight)
        {
        }

        internal float TopThick { get; set; }
        internal float TopDiam { get; set; }

        public override string ToString()
        {
            string retVal = base.ToString();
            retVal += String.Format("; TopThick = {0} ; TopDiam = {1}", TopThick, TopDiam);
            return retVal;
        }
    }

    /// <summary>
    /// Washer record: thickness and inner and outer diameter.
    /// </summary>
    internal class WasherItem : ScrewItem
    {
        internal WasherItem(string name, string standard, float diameter, float length, float weight) : base(name, standard, diameter, length, weight)
        {
        }

        internal float CalcThick { get; set; }
        internal float RealThick { get; set; }
        internal float InnerDiam { get; set; }
        internal float OuterDiam { get; set; }

        public override string ToString()
        {
            string retVal = base.ToString();
            retVal += String.Format("; CalcThick = {0} ; RealThick = {1} ; InnerDiam = {2} ; OuterDiam = {3}", CalcThick, RealThick, InnerDiam, OuterDiam);
            return retVal;
        }
    }
}
