/*
 * Connects the export to Tekla Structures as a plugin: ExportStructuresData carries the dialog
 * values, and each public field is bound by a StructuresField attribute whose name is also exposed
 * as a constant. When the plugin runs, those values are flattened into a dictionary keyed by
 * attribute name and handed to BIMReviewExport. That class then either writes a review file or
 * builds a review model, depending on whether an output path was supplied. The plugin takes no
 * picked objects, and exceptions end in a message box rather than a failed run.
 */
namespace BIMReview
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Windows.Forms;
	using Tekla.Structures.Plugins;

	public class ExportStructuresData
	{
		/// <summary>
		/// Each Key constant is both the attribute name binding the next field and the key
		/// DataAsDictionary produces for it, so changing one constant changes both.
		/// </summary>
		public const string OutputFilePathKey = "output_file_path";
		[StructuresField(ExportStructuresData.OutputFilePathKey)] 
		public string output_file_path;				//string
		public const string SelectedPartsKey = "selected_parts_only";
		[StructuresField(ExportStructuresData.SelectedPartsKey)] 
		public int selected_parts_only;				    //int
		public const string ExportDrawingsKey = "export_drawings";
		[StructuresField(ExportStructuresData.ExportDrawingsKey)] 
		public int export_drawings;				        //int
		public const string DrawingFileFolderKey = "drawing_file_folder";
		[StructuresField(ExportStructuresData.DrawingFileFolderKey)]
		public string drawing_file_folder;				//string
		public const string ExportCamFilesKey = "export_cam_files";
		[StructuresField(ExportStructuresData.ExportCamFilesKey)]
		public int export_cam_files;				    //int
		public const string CamFileFolderKey = "cam_file_folder";
		[StructuresField(ExportStructuresData.CamFileFolderKey)]
		public string cam_file_folder;				    //string
		public const string ExportGanttChartsKey = "export_gantt_charts";
		[StructuresField(ExportStructuresData.ExportGanttChartsKey)] 
		public int export_gantt_charts;				    //int
		public const string PlatesUsStyleKey = "plates_us_style";
		[StructuresField(ExportStructuresData.PlatesUsStyleKey)] 
		public int plates_us_style;				        //int
		public const string PlatePrefixKey = "plate_prefixes";
		[StructuresField(ExportStructuresData.PlatePrefixKey)] 
		public string plate_prefixes;				    //string
		public const string NewPlatePrefixKey = "new_prefix";
		[StructuresField(ExportStructuresData.NewPlatePrefixKey)]
		public string new_prefix;				        //string
		public const string SplitBoltsKey = "split_bolts";
		[StructuresField(ExportStructuresData.SplitBoltsKey)]
		public int split_bolts;				            //int
		public const string ReplaceInvalidProfileCharsKey = "invalid_chars";
		[StructuresField(ExportStructuresData.ReplaceInvalidProfileCharsKey)]
		public int invalid_chars;				        //int - either 0, 1, 2
		public const string ReplacementCharKey = "replacement_char";
		[StructuresField(ExportStructuresData.ReplacementCharKey)] 
		public int replacement_char;				    //int - either 0, 1, 2
		public const string CompleteAssembliesKey = "complete_assemblies";
		[StructuresField(ExportStructuresData.CompleteAssembliesKey)] 
		public int complete_assemblies;				// int - either 0,1,2,3
		public const string ExcludeBoltsKey = "exclude_bolts";
		[StructuresField(ExportStructuresData.ExcludeBoltsKey)] 
		public int exclude_bolts;				        //int
		public const string ExcludeHolesKey = "exclude_holes";
		[StructuresField(ExportStructuresData.ExcludeHolesKey)] 
		public int exclude_holes;				        //int
		public const string ExcludeWeldsKey = "exclude_welds";
		[StructuresField(ExportStructuresData.ExcludeWeldsKey)] 
		public int exclude_welds;				        //int
		public const string ExcludeCutsKey = "exclude_cuts";
		[StructuresField(ExportStructuresData.ExcludeCutsKey)] 
		public int exclude_cuts;				        //int
		public const string IncludeGAsKey = "include_gas";
		[StructuresField(ExportStructuresData.IncludeGAsKey)] 
		public int include_gas;				            //int
		public const string IncludeMultiKey = "include_multi";
		[StructuresField(ExportStructuresData.IncludeMultiKey)] 
		public int include_multi;				        //int
		public const string DrawingExtensionKey = "drawing_extension";
		[StructuresField(ExportStructuresData.DrawingExtensionKey)] 
		public int drawing_extension;			        //int
		public const string ObjectsInAssembliesKey = "obj_in_assem";
		/// <summary>
		/// The attribute name obj_in_assem differs from the field name objects_in_assemblies, and
		/// the dictionary uses obj_in_assem.
		/// </summary>
		[StructuresField(ExportStructuresData.ObjectsInAssembliesKey)]
		public int objects_in_assemblies;				//int
		public const string MergeGirdersKey = "merge_girder";
		[StructuresField(ExportStructuresData.MergeGirdersKey)] 
		public int merge_girder;				        //int
		public const string ModifiedWeightKey = "modified_weight";
		[StructuresField(ExportStructuresData.ModifiedWeightKey)]
		public int modified_weight;				        //int	
		public const string ValidateOnExportKey = "ValidateOnExport";
		[StructuresField(ExportStructuresData.ValidateOnExportKey)]
		public int ValidateOnExport;					//int
		
		/// <summary>
		/// Builds the option map by reflection: GetFields returns public fields, and only those
		/// carrying StructuresField are kept, so the const Key fields are skipped. Each value is
		/// boxed as set by the dialog, and two fields sharing an attribute name would make Add
		/// throw.
		/// </summary>
		public Dictionary<string, object> DataAsDictionary()
		{
			var dictionary = new Dictionary<string, object>();

			FieldInfo[] fieldInfo = typeof(ExportStructuresData).GetFields();

			foreach (FieldInfo field in fieldInfo)
			{
				object[] attributes = field.GetCustomAttributes(typeof(StructuresFieldAttribute), false);
				if (attributes.Length > 0)
				{
					var structuresFieldAttribute = (StructuresFieldAttribute)attributes[0];
					dictionary.Add(structuresFieldAttribute.AttributeName, field.GetValue(this));
				}
			}

			return dictionary;
		}
	}

	/// <summary>
	/// The form named in PluginUserInterface supplies the dialog; NOT_DEPENDENT together with the
	/// empty DefineInput list means the plugin runs without any selected or picked input.
	/// </summary>
	[Plugin("BIMREVIEW Export")]
	[PluginUserInterface("BIMReview.ExportPluginForm")]
	[InputObjectDependency(PluginBase.InputObjectDependency.NOT_DEPENDENT)]
	public class BIMReviewExportPlugin : PluginBase
	{
		readonly ExportStructuresData mInputData;
		/// <summary>
		/// Tekla passes in the populated data object, which is kept for Run.
		/// </summary>
		public BIMReviewExportPlugin(ExportStructuresData data)
		{
			mInputData = data;
		}

		public override List<InputDefinition> DefineInput()
		{
			return new List<InputDefinition>();
		}
        
		public override bool Run(List<InputDefinition> Input)
		{
			try
			{
				var bimReview = new BIMReviewExport();
				var data = mInputData.DataAsDictionary();

				// A null or empty output path selects ExportBIMReviewFile, and any other path
				// selects CreateBIMReviewModel; both receive the same dictionary.
				if (string.IsNullOrEmpty(mInputData.output_file_path))
				{
					bimReview.ExportBIMReviewFile(data);
				}
				else
				{
					bimReview.CreateBIMReviewModel(data);
				}
			}
			catch(Exception ex)
			{
				// Any exception is shown in full to the user and then swallowed, so Run reports
				// success either way.
				MessageBox.Show(ex.ToString());
			}

			return true;
		}
		public class UserInterfaceDefinition
		{
			/// <summary>
			/// Dialog definition in Tekla's input-file syntax: one tab with a file_out attribute
			/// bound to output_file_path, defaulting to Model.bswx.
			/// </summary>
			public const string PluginInterface =
				"page(\"TeklaStructures\",\"\")\n" +
				"{\n" +
				"    plugin(1, BIMReviewExportPlugin)\n" +
				"    {\n" +
				"        tab_page(\"exporttest\", \"Export parameters\", 1)\n" +
				"        {\n" +
				"          attribute(\"output_file_path\", \"Output file path\", file_out, \"%s\", none, none, \"0.0\", \"0.0\")\n" +
				"           {\n" +
				"              value(\"Model.bswx\", 1)\n" +
				"           }\n" +
				"        }\n" +
				"    }\n" +
				"}\n";

		}
	}
}
