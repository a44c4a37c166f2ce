/*
 * Flags mark groups whose parts do not share the same length, width and height. For each mark, the
 * parts' report dimensions are gathered by GUID, and the most common exact value of each dimension
 * becomes the reference. If any part is farther than Tolerance from a reference in any dimension,
 * every part of that mark is reported. Assemblies are not checked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Tekla.Structures.Model;

namespace BIMReview.Validation.Rules
{
    internal sealed class InvalidDimensionsRule : Rule
    {
        /// <summary>
        /// Largest allowed absolute difference from the reference value, in whatever units the
        /// report properties return.
        /// </summary>
        private readonly double Tolerance;
        internal InvalidDimensionsRule(double tolerance = 0.0625)
        {
            Tolerance = tolerance;
        }
        internal override DataTable Execute(Model teklaModel, Dictionary<string, List<Part>> partMarkMap, Dictionary<string, List<Assembly>> assemblyMarkMap)
        {
            DataTable result = new DataTable("InvalidDimensionRule");
            result.Columns.Add(new DataColumn("Mark", typeof(string)));
            result.Columns.Add(new DataColumn("GUID", typeof(string)));
            result.Columns.Add(new DataColumn("Description", typeof(string)));
            result.Columns.Add(new DataColumn("IsAssembly", typeof(bool)));
            result.Columns.Add(new DataColumn("Identifier", typeof(object)));

            // Invalid Dimensions
            // Revit Dimensions : Length, Width, Height with 1/16 Inch Tolerance
            foreach (var item in partMarkMap)
            {
                // Keyed by GUID; a GUID appearing twice in one mark's list would make Add throw.
                Dictionary<Guid, Tuple<double, double, double>> dimensionMap = new Dictionary<Guid, Tuple<double, double, double>>();

                foreach (var part in item.Value)
                {
                    // Note: This is optimized for Bridge Models as Web Plates are of different profile and hence have Width, Height interchanged.
                    double length = 0;
                    part.GetReportProperty(TeklaAttributes.LengthReportKey, ref length);

                    double width = 0;
                    part.GetReportProperty(TeklaAttributes.WidthReportKey, ref width);

                    double height = 0;
                    part.GetReportProperty(TeklaAttributes.HeightReportKey, ref height);

                    string profileType = string.Empty;
                    // For profile type B with height greater than width, width and height are
                    // swapped so plates stored either way round compare alike: 20 by 300 and 300
                    // by 20 both become width 300, height 20.
                    if (part.GetReportProperty(TeklaAttributes.ProfileType, ref profileType) && profileType == "B" && height > width)
                    {
                        dimensionMap.Add(part.Identifier.GUID, Tuple.Create(length, height, width));
                    }
                    else
                    {
                        dimensionMap.Add(part.Identifier.GUID, Tuple.Create(length, width, height));
                    }
                }

                // Shared by all three loops; each loop stops at its first offender because one is
                // enough to flag the whole mark.
                bool isError = false;

                // Mode of exact values: lengths 100, 100, 120 give cLength 100, and 120 then
                // differs by 20 and fails. On a tie the first-seen group wins, since
                // OrderByDescending keeps input order, and an empty part list makes First throw.
                double cLength = dimensionMap.Values.GroupBy(i => i.Item1).OrderByDescending(g => g.Count()).Take(1).First().Key;
                double cWidth = dimensionMap.Values.GroupBy(i => i.Item2).OrderByDescending(g => g.Count()).Take(1).First().Key;
                double cHeight = dimensionMap.Values.GroupBy(i => i.Item3).OrderByDescending(g => g.Count()).Take(1).First().Key;

                // Length
                foreach (var dimension in dimensionMap)
                {
                    if (Math.Abs(cLength - dimension.Value.Item1) > Tolerance)
                    {
                        isError = true;
                        break;
                    }
                }

                // Width
                foreach (var dimension in dimensionMap)
                {
                    if (Math.Abs(cWidth - dimension.Value.Item2) > Tolerance)
                    {
                        isError = true;
                        break;
                    }
                }

                // Height
                foreach (var dimension in dimensionMap)
                {
                    if (Math.Abs(cHeight - dimension.Value.Item3) > Tolerance)
                    {
                        isError = true;
                        break;
                    }
                }

                // Invalid Dimensions found
                if (isError)
                {
                    foreach (var dimension in dimensionMap)
                    {
                        // Every part of the mark is reported, including those matching the
                        // reference, with its Identifier looked up again from the model by GUID.
                        result.Rows.Add(new object[] { item.Key, dimension.Key.ToString(), "Item has invalid dimensions", false, teklaModel.GetIdentifierByGUID(dimension.Key.ToString()) });
                    }
                }
            }
            return result;
        }
    }
}
