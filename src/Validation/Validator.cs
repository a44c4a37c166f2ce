using System;
using System.Collections.Generic;
using System.Data;
using BIMReview.Validation.Rules;
using Rule = BIMReview.Validation.Rules.Rule;
using Tekla.Structures.Model;

namespace BIMReview.Validation
{
    /// <summary>
    /// Runs the validation rules on the open model and gathers their findings in one table.
    /// </summary>
    internal sealed class Validator : IDisposable
    {
        private readonly Model mModel = new Model();
        private readonly Dictionary<string, List<Part>> mPartMarkMap = new Dictionary<string, List<Part>>();
        private readonly Dictionary<string, List<Assembly>> mAssemblyMarkMap = new Dictionary<string, List<Assembly>>();

        /// <summary>
        /// The rules that run. A user-attribute check needs an attribute and a value that nothing
        /// configures, so only the rules that need no settings are listed.
        /// </summary>
        private readonly List<Rule> mRules = new List<Rule> { new InvalidMarkItemRule(), new InvalidDimensionsRule() };

        /// <summary>
        /// Groups the model's parts and assemblies by their marks and runs every rule on them. The set
        /// holds one table (Mark, GUID, Description, IsAssembly, Identifier) with all the rules' rows.
        /// </summary>
        internal DataSet ValidateModel()
        {
            var results = new DataTable("ValidationResults");
            results.Columns.Add(new DataColumn("Mark", typeof(string)));
            results.Columns.Add(new DataColumn("GUID", typeof(string)));
            results.Columns.Add(new DataColumn("Description", typeof(string)));
            results.Columns.Add(new DataColumn("IsAssembly", typeof(bool)));
            results.Columns.Add(new DataColumn("Identifier", typeof(object)));

            if (mModel.GetConnectionStatus())
            {
                mPartMarkMap.Clear();
                mAssemblyMarkMap.Clear();
                ModelObjectSelector selector = mModel.GetModelObjectSelector();
                foreach (Part part in selector.GetAllObjectsWithType(new[] { typeof(Part) }))
                {
                    AddByMark(mPartMarkMap, part, TeklaAttributes.PartPositionReportKey);
                }
                foreach (Assembly assembly in selector.GetAllObjectsWithType(new[] { typeof(Assembly) }))
                {
                    AddByMark(mAssemblyMarkMap, assembly, TeklaAttributes.AssemblyPositionReportKey);
                }

                foreach (Rule rule in mRules)
                {
                    DataTable found = rule.Execute(mModel, mPartMarkMap, mAssemblyMarkMap);
                    if (found != null)
                    {
                        foreach (DataRow row in found.Rows)
                        {
                            results.ImportRow(row);
                        }
                    }
                }
            }

            var set = new DataSet("Validation");
            set.Tables.Add(results);
            return set;
        }

        /// <summary>
        /// Adds the object to the list of its mark; objects without a mark (not numbered) are left out.
        /// </summary>
        private static void AddByMark<T>(Dictionary<string, List<T>> markMap, T modelObject, string markKey) where T : ModelObject
        {
            string mark = string.Empty;
            if (!modelObject.GetReportProperty(markKey, ref mark) || string.IsNullOrEmpty(mark))
            {
                return;
            }
            if (!markMap.ContainsKey(mark))
            {
                markMap[mark] = new List<T>();
            }
            markMap[mark].Add(modelObject);
        }

        /// <summary>
        /// Lets go of the objects read from the model.
        /// </summary>
        public void Dispose()
        {
            mPartMarkMap.Clear();
            mAssemblyMarkMap.Clear();
        }
    }
}
