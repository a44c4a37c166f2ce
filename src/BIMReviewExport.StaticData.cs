/*
 * Holds the shared constants and lookup tables for the BIMReview export, plus two helpers: one
 * reads the model's non-working-day calendar file into a map keyed by weekday name, and the other
 * computes a greatest common divisor. The collections here are static, so every BIMReviewExport
 * object in the process reads and writes the same maps and lists. Their contents persist from one
 * export to the next unless other code clears them. The string constants are the attribute labels
 * written with exported objects, and the dictionaries turn Tekla enum values and class numbers
 * into display text and colours.
 */
namespace BIMReview
{
	using AC.Applications.StruWalker.Controls;
	using AC.Shared.Geometry;
	using AC.Shared.StruCad;
	using AC.Shared.Utility;

	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Linq;

	using Tekla.Structures;
	using Tekla.Structures.Catalogs;
	using Tekla.Structures.Drawing;
	using Tekla.Structures.Model;
	using Tekla.Structures.Model.UI;

	using Assembly = Tekla.Structures.Model.Assembly;
	using Point = Tekla.Structures.Geometry3d.Point;
	using Role = AC.Applications.StruWalker.Controls.Role;
	using Color = System.Drawing.Color;


	internal sealed partial class BIMReviewExport
	{
		/// <summary>
		/// Returns null when nonworkingdays.nwd is absent from the model folder. Otherwise it
		/// returns a map, possibly empty, built only from events flagged as day-of-week schedules.
		/// Each value pairs the ISWORKINGDAY flag of the first event stored under that key with a
		/// flat list holding two dates per event, so index 2k is a start and 2k+1 is its end.
		/// </summary>
		private Dictionary<string, Pair<bool, List<DateTime>>> ReadNonWorkingDaysFile(Model teklaModel)
		{
			// Tuple fields in order are summary text, start, end, ISWORKINGDAY and
			// ISDAYOFWEEKSCHEDULE; Item1 to Item5 below follow this order.
			var days = new List<System.Tuple<string, DateTime, DateTime, bool, bool>>();
			var fileName = Path.Combine(teklaModel.GetInfo().ModelPath, "nonworkingdays.nwd");
			if (File.Exists(fileName))
			{
				string line = null;
				// The using covers only the outer while loop, so the reader is closed before
				// grouping starts; lines outside a BEGIN:VEVENT/END:VEVENT block are skipped.
				using (var reader = new StreamReader(fileName))
				while ((line = reader.ReadLine()) != null)
				{
					//BEGIN:VEVENT
					//DTSTART:20171122T000000
					//DTEND:20171205T000000
					//SUMMARY:Summer Break?(=)Row:Construction:Working-Day
					//ISWORKINGDAY=False
					//ISDAYOFWEEKSCHEDULE=True
					//END:VEVENT

					if (line == "BEGIN:VEVENT")
					{
						// Defaults for keys an event omits: DateTime's default value (year 1,
						// midnight) and false for both flags.
						var start = new DateTime();
						var end = new DateTime();
						string desc = null;
						var isWorkingDay = false;
						var isDayOfWeekSchedule = false;

						// This inner loop consumes the same reader as the outer one, so after
						// END:VEVENT the outer loop resumes at the line after the block; a block
						// cut off by end of file is never added.
						while ((line = reader.ReadLine()) != null)
						{
							if (line == "END:VEVENT")
							{
								days.Add(new System.Tuple<string, DateTime, DateTime, bool, bool>(desc, start, end, isWorkingDay, isDayOfWeekSchedule));
								break;
							}
							else if (line.StartsWith("DTSTART:"))
							{
								// Traced with the sample, "DTSTART:20171122T000000" gives
								// "20171122T000000", and splitting at 'T' gives "20171122" and
								// "000000", so the fixed slices yield 2017-11-22 00:00:00. Fewer
								// than eight date digits or six time digits throws from Substring,
								// and non-digits throw from Convert.ToInt32; neither is caught
								// here.
								string fmtDate = line.Split(':')[1]; //20151120T000000
								string[] dateTime = fmtDate.Split(new[] { 'T' }, StringSplitOptions.RemoveEmptyEntries); //convert into DateTime constructor supported format

								var year = Convert.ToInt32(dateTime[0].Substring(0, 4));
								var month = Convert.ToInt32(dateTime[0].Substring(4, 2));
								var day = Convert.ToInt32(dateTime[0].Substring(6, 2));

								var h = Convert.ToInt32(dateTime[1].Substring(0, 2));
								var m = Convert.ToInt32(dateTime[1].Substring(2, 2));
								var s = Convert.ToInt32(dateTime[1].Substring(4, 2));

								start = new DateTime(year, month, day, h, m, s);
							}
							else if (line.StartsWith("DTEND:"))
							{
								// Same fixed-width parse as DTSTART, applied to the event end.
								string fmtDate = line.Split(':')[1]; //20151120T000000
								string[] dateTime = fmtDate.Split(new[] { 'T' }, StringSplitOptions.RemoveEmptyEntries); //convert into DateTime constructor supported format

								var year = Convert.ToInt32(dateTime[0].Substring(0, 4));
								var month = Convert.ToInt32(dateTime[0].Substring(4, 2));
								var day = Convert.ToInt32(dateTime[0].Substring(6, 2));

								var h = Convert.ToInt32(dateTime[1].Substring(0, 2));
								var m = Convert.ToInt32(dateTime[1].Substring(2, 2));
								var s = Convert.ToInt32(dateTime[1].Substring(4, 2));

								end = new DateTime(year, month, day, h, m, s);
							}
							else if (line.StartsWith("SUMMARY:"))
							{
								// Only the text between the first and second colon is kept, so the
								// sample summary becomes "Summer Break?(=)Row"; the description
								// never reaches the returned map.
								desc = line.Split(':')[1];
							}
							else if (line.StartsWith("ISWORKINGDAY="))
							{
								// Case-sensitive match: only the exact text True sets the flag,
								// and "true" or any other value leaves it false; the same holds
								// for ISDAYOFWEEKSCHEDULE below.
								isWorkingDay = line.Split('=')[1] == "True";
							}
							else if (line.StartsWith("ISDAYOFWEEKSCHEDULE="))
							{
								isDayOfWeekSchedule = line.Split('=')[1] == "True";
							}
						}
					}
				}

				var result = new Dictionary<string, Pair<bool, List<DateTime>>>();

				// Events not marked as day-of-week schedules are dropped entirely, whatever their
				// ISWORKINGDAY value.
				foreach (var nonWorkingDay in days.Where(day => day.Item5))// day.IsDayOfWeekSchedule
				{
					// Keys are DayOfWeek.ToString() names such as "Monday". If the start's weekday
					// already has an entry, both dates are appended to it and that entry's
					// original working-day flag is kept.
					if (result.ContainsKey(nonWorkingDay.Item2.DayOfWeek.ToString()))
					{
						result[nonWorkingDay.Item2.DayOfWeek.ToString()].Second.AddRange(new[] { nonWorkingDay.Item2, nonWorkingDay.Item3 });
					}
					else if (!result.ContainsKey(nonWorkingDay.Item3.DayOfWeek.ToString()))
					{
						// Reached when the start's weekday has no entry; the event is stored under
						// its end's weekday if that key is still free. Example: a
						// Tuesday-to-Wednesday event with neither key present creates the
						// "Wednesday" entry.
						var v = new List<DateTime> { nonWorkingDay.Item2, nonWorkingDay.Item3 };
						var pair = new Pair<bool, List<DateTime>>(nonWorkingDay.Item4, v);
						result.Add(nonWorkingDay.Item3.DayOfWeek.ToString(), pair);
					}
					else
					{
						// Reached when the start's weekday is missing but the end's weekday is
						// taken, so the event opens a new entry under the start's weekday instead.
						var v = new List<DateTime> { nonWorkingDay.Item2, nonWorkingDay.Item3 };
						var pair = new Pair<bool, List<DateTime>>(nonWorkingDay.Item4, v);
						result.Add(nonWorkingDay.Item2.DayOfWeek.ToString(), pair);
					}
				}

				return result;
			}
			// Null rather than an empty map signals that the calendar file does not exist, so
			// callers must check for it.
			return null;
		}

		// Computes the greatest common divisor between two numbers
		private int GetGCD(int numberOne, int numberTwo)
		{
			// Euclid's algorithm by remainders: the larger value is reduced modulo the smaller
			// until one reaches zero, and the other is the result. Example: (12, 18) becomes (12,
			// 6), then (0, 6), returning 6. If either argument starts at zero the loop is skipped
			// and the other is returned, so GetGCD(0, 0) is 0.
			while (numberOne != 0 && numberTwo != 0)
			{
				if (numberOne > numberTwo)
				{
					numberOne %= numberTwo;
				}
				else
				{
					numberTwo %= numberOne;
				}
			}

			if (numberOne == 0)
				return numberTwo;

			return numberOne;
		}

		private static int DefaultFileVersion = 15;
		private static double HoursInWorkingDay = 8.0;
		/// <summary>
		/// Readonly fixes only the array reference; its three elements could still be overwritten.
		/// </summary>
		private static readonly char[] SubstituteChars = new[] { '~', '-', '_' };
		/// <summary>
		/// These two are static but not readonly, so once assigned they keep their last values for
		/// the rest of the process.
		/// </summary>
		private static bool AttachDrawingsChecked = false;
		private static string DrawingOutputFolder = String.Empty;
		/// <summary>
		/// Shared mutable state: all instances add to these same static lists and maps.
		/// </summary>
		private static List<int> ProcessedAssemblyIDs = new List<int>();
		private static Dictionary<string, List<AC.Applications.StruWalker.Controls.Entity>> PositionEntityMap = new Dictionary<string, List<AC.Applications.StruWalker.Controls.Entity>>();
		private static Dictionary<string, List<AC.Applications.StruWalker.Controls.Assembly>> PositionAssemblyMap = new Dictionary<string, List<AC.Applications.StruWalker.Controls.Assembly>>();
		/// <summary>
		/// Keyed by a triple of doubles, and Tuple equality compares each component exactly, so
		/// dimensions differing only by rounding produce separate keys.
		/// </summary>
		private static Dictionary<System.Tuple<double, double, double>, string> mPlateDimensionProfileMap = new Dictionary<System.Tuple<double, double, double>, string>();
		private static List<TaskDependency> TeklaTaskDependencies = new List<TaskDependency>();
		private static Dictionary<int, List<Tekla.Structures.Model.Task>> TeklaScenarioTaskMap = new Dictionary<int, List<Tekla.Structures.Model.Task>>();

		/// <summary>
		/// String keys map to a triple of strings here; the nut and washer maps below are plain
		/// string-to-string lookups.
		/// </summary>
		private static Dictionary<string, System.Tuple<string, string, string>> BoltSets = new Dictionary<string, System.Tuple<string, string, string>>();
		private static Dictionary<string, string> NutMaterialMap = new Dictionary<string, string>();
		private static Dictionary<string, string> WasherMaterialMap = new Dictionary<string, string>();

		/// <summary>
		/// Matches the fourteen entries of ClassColours, keys 0 to 13.
		/// </summary>
		private static readonly int NumberOfClasses = 14;
		/// <summary>
		/// Holds red, a value separate from the dark blue listed under key 0 in ClassColours.
		/// </summary>
		private static readonly Color ClassZeroColour = Color.FromArgb(255, 0, 0);
		/// <summary>
		/// Class number to RGB colour, all fully opaque because three-argument FromArgb sets alpha
		/// to 255; indexing a number outside 0 to 13 throws KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<int, Color> ClassColours = new Dictionary<int, Color>
		{
			{ 1, Color.FromArgb(128, 128, 128) },
			{ 2, Color.FromArgb(255, 0, 0) },     
			{ 3, Color.FromArgb(0, 255, 33) },    
			{ 4, Color.FromArgb(0, 38, 255) },    
			{ 5, Color.FromArgb(0, 255, 255) },   
			{ 6, Color.FromArgb(255, 255, 0) },   
			{ 7, Color.FromArgb(255, 0, 110) },   
			{ 8, Color.FromArgb(64, 64, 64) },    
			{ 9, Color.FromArgb(165, 0, 0) },     
			{ 10, Color.FromArgb(0, 127, 14) },   
			{ 11, Color.FromArgb(0, 127, 127) },  
			{ 12, Color.FromArgb(178, 0, 255) },  
			{ 13, Color.FromArgb(255, 106, 0) },  
			{ 0, Color.FromArgb(0, 19, 127) }    
		};

		/// <summary>
		/// Readable labels for five assembly types; the indexer throws for any enum value without
		/// an entry.
		/// </summary>
		private static readonly Dictionary<Assembly.AssemblyTypeEnum, string> AssemblyTypeStrings = new Dictionary<Tekla.Structures.Model.Assembly.AssemblyTypeEnum, string>
		{
			{ Assembly.AssemblyTypeEnum.INPLACE, "In Place Assembly" },
			{ Assembly.AssemblyTypeEnum.PRECAST, "Precast Assembly" },
			{ Assembly.AssemblyTypeEnum.STEEL, "Steel Assembly" },
			{ Assembly.AssemblyTypeEnum.TIMBER, "Timber Assembly" },
			{ Assembly.AssemblyTypeEnum.UNKNOWN, "Unknown Assembly" }
		};

		/// <summary>
		/// Only cast-in-place and precast have labels here.
		/// </summary>
		private static readonly Dictionary<Tekla.Structures.Model.Part.CastUnitTypeEnum, string> CastUnitStrings = new Dictionary<Tekla.Structures.Model.Part.CastUnitTypeEnum, string>
		{
			{ Tekla.Structures.Model.Part.CastUnitTypeEnum.CAST_IN_PLACE, "Cast in place" },
			{ Tekla.Structures.Model.Part.CastUnitTypeEnum.PRECAST, "Precast" }
		};

		/// <summary>
		/// Zero-based index to execution class label, offset by one: 0 gives EXC1 and 3 gives EXC4.
		/// </summary>
		private static readonly Dictionary<int, string> ExecutionClassStrings = new Dictionary<int, string>
		{
			{ 0, "EXC1" },
			{ 1, "EXC2" },
			{ 2, "EXC3" },
			{ 3, "EXC4" }
		};

		/// <summary>
		/// Index 0 holds an empty extension, so pdf, dwg and dxf sit at indices 1 to 3.
		/// </summary>
		private static readonly List<string> DrawingExtensions = new List<string> { "", "pdf", "dwg", "dxf" };

		/// <summary>
		/// The string values, not the field names, are what appear as keys, so PolyBeam and
		/// ElementType keep their unspaced spelling.
		/// </summary>
		private static readonly string UniqueIdentifierAttributeKey = "GUID";
		private static readonly string IdentifierAttributeKey = "ID";
		private static readonly string AssemblyNumberAttributeKey = "Assembly Number";
		private static readonly string AssemblyTypeAttributeKey = "Assembly Type";
		private static readonly string MainPartNumberAttributeKey = "Main Part Number";
		private static readonly string PartNumberAttributeKey = "Part Number";
		private static readonly string RebarNumberAttributeKey = "Rebar Number";
		private static readonly string MarkAttributeKey = "Mark";
		private static readonly string PreliminaryMarkAttributeKey = "Preliminary Mark";
		private static readonly string NameAttributeKey = "Name";
		private static readonly string ClassAttributeKey = "Class";
		private static readonly string FinishAttributeKey = "Finish";
		private static readonly string MaterialAttributeKey = "Material";
		private static readonly string ProfileAttributeKey = "Profile";
		private static readonly string ProfileTypeAttributeKey = "Profile Type";
		private static readonly string ElementTypeAttributeKey = "ElementType";
		private static readonly string PhaseNumberAttributeKey = "Phase Number";
		private static readonly string PhaseNameAttributeKey = "Phase Name";
		private static readonly string LotNumberAttributeKey = "Lot Number";
		private static readonly string LotNameAttributeKey = "Lot Name";
		private static readonly string ExecutionClassAttributeKey = "Execution Class";
		private static readonly string PolyBeamAttributeKey = "PolyBeam";
		private static readonly string CamberingAttributeKey = "Cambering";
		private static readonly string LengthAttributeKey = "Length";
		private static readonly string GrossLengthAttributeKey = "Gross Length";
		private static readonly string WidthAttributeKey = "Width";
		private static readonly string HeightAttributeKey = "Height";
		private static readonly string SizeAttributeKey = "Size";
		private static readonly string RadiusAttributeKey = "Radius";
		private static readonly string AreaAttributeKey = "Area";
		private static readonly string VolumeAttributeKey = "Volume";
		private static readonly string WeightAttributeKey = "Weight";
		private static readonly string NetWeightAttributeKey = "Net Weight";
		private static readonly string GrossWeightAttributeKey = "Gross Weight";
		private static readonly string DensityAttributeKey = "Density";
		private static readonly string CentreOfGravityAttributeKey = "Centre Of Gravity";
		private static readonly string CamberAttributeKey = "Camber";
		private static readonly string CenterLineStartPointAttributeKey = "Center Line Start Point";
		private static readonly string CenterLineEndPointAttributeKey = "Center Line End Point";
		private static readonly string StartPointAttributeKey = "Start Point";
		private static readonly string EndPointAttributeKey = "End Point";
		private static readonly string StartOffsetAttributeKey = "Start Offset";
		private static readonly string EndOffsetAttributeKey = "End Offset";
		private static readonly string DepthAttributeKey = "Depth";
		private static readonly string DepthOffsetAttributeKey = "Depth Offset";
		private static readonly string PlaneAttributeKey = "Plane";
		private static readonly string PlaneOffsetAttributeKey = "Plane Offset";
		private static readonly string RotationAttributeKey = "Rotation";
		private static readonly string RotationOffsetAttributeKey = "Rotation Offset";
		private static readonly string ProfileDiameterAttributeKey = "Diameter";
		private static readonly string ProfileThicknessAttributeKey = "Thickness";
		private static readonly string ProfileFlangeSlopeAttributeKey = "Flange Slope";
		private static readonly string ProfileFlangeThicknessOneAttributeKey = "Flange Thickness 1";
		private static readonly string ProfileFlangeThicknessTwoAttributeKey = "Flange Thickness 2";
		private static readonly string ProfileRoundingRadiusOneAttributeKey = "Rounding Radius 1";
		private static readonly string ProfileRoundingRadiusTwoAttributeKey = "Rounding Radius 2";
		private static readonly string ProfileWebThicknessAttributeKey = "Web Thickness";
		/// <summary>
		/// Unlike their neighbours, these profile keys are public, so code outside this class can
		/// read them.
		/// </summary>
		public static readonly string ProfileFlangeWidthOneAttributeKey = "Flange Width 1";
		public static readonly string ProfileFlangeWidthTwoAttributeKey = "Flange Width 2";
		public static readonly string ProfileHeightOneAttributeKey = "Height 1";
		public static readonly string ProfileHeightTwoAttributeKey = "Height 2";
		public static readonly string ProfileHeightThreeAttributeKey = "Height 3";
		public static readonly string ProfileHeightFourAttributeKey = "Height 4";
		public static readonly string ProfileWebThicknessOneAttributeKey = "Web Thickness 1";
		public static readonly string ProfileWebThicknessTwoAttributeKey = "Web Thickness 2";
		public static readonly string ProfileWidthOneAttributeKey = "Width 1";
		public static readonly string ProfileWidthTwoAttributeKey = "Width 2";
		private static readonly string DrawingAttributeKey = "Drawing";
		private static readonly string DrawingDateCreatedAttributeKey = "Date Drawing Created";
		private static readonly string DrawingDateModifiedAttributeKey = "Date Drawing Modified";
		private static readonly string DrawingDateIssuedAttributeKey = "Date Drawing Issued";
		private static readonly string DrawingRevisionDateAttributeKey = "Date Drawing Revised";
		private static readonly string DrawingRevisionAttributeKey = "Drawing Revision";
		private static readonly string DrawingRevisionNumberAttributeKey = "Drawing Revision Number";
		private static readonly string CamFileAttributeKey = "CamFile";
		private static readonly string OutOfDateMarkSuffix = "(?)";
		private static readonly string BoltSetKey = "Bolt Set";
		private static readonly string BoltStandardKey = "Bolt Standard";
		private static readonly string BoltTypeKey = "Bolt Type";
		private static readonly string BoltCountKey = "Bolt Count";
		private static readonly string NutTypeKey = "Nut Type";
		private static readonly string WasherTypeKey = "Washer Type";
		private static readonly string InnerDiameterKey = "Inner Diameter";

		/// <summary>
		/// The two separators differ only in their repeated character, asterisks for the log and
		/// hyphens for warning messages.
		/// </summary>
		private static readonly string msLogSeparator = "***********************************************************************************************************************************************";

		private static readonly string msWarningMessageSeparator = "-----------------------------------------------------------------------------------------------------------------------------------------------";

		public enum BoltGroupLocation
		{
			BoltIsOnWeb,
			BoltIsOnFlange
		}

		public enum ProfileTypes
		{
			Plate,
			ProfileWithWebAndFlanges,
			SpecialProfiles,
		}

		public enum SlotDirection
		{
			SlotOnBothAxes,
			SlotOnXAxis,
			SlotOnYAxis
		}
	}
}
