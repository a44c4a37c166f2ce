/*
 * Exports the example model through the dialog with every option at its default, then reads back
 * the settings log and the review file. It checks that each part's solid is closed, that the
 * column's vertices and transform stand it upright, that assembly 201 refers to its parts by
 * entity index, and that the grid lines, levels and colour are written. AssertClosed and Extent
 * read topology and geometry out of the XML, and Value looks up an owner's keyed Attribute
 * children.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Tekla.Structures.Dialog.UIControls;
using Xunit;

namespace BIMReview.Tests
{
    public class ExportTests
    {

        [Fact]
        public void ExportWritesTheReviewFileAndItsLog()
        {
            using (var model = new TestModel())
            {
                string output = Path.Combine(model.Folder, "export.bswx");
                // The empty setup leaves the dialog's defaults in place; the dialog texts serve
                // only as the failure message if no file appears.
                var dialogs = TestModel.ExportThroughDialog(form => { });

                Assert.True(File.Exists(output), string.Join("\n", dialogs));
                // The settings log sits beside the output: export.bswx here gives export_Log.txt.
                string log = File.ReadAllText(Path.Combine(model.Folder, "export_Log.txt"));
                Assert.Contains("BIMREVIEW EXPORT SETTINGS", log);
                // Each setting line pads its key with dots to a fixed column before the value, so
                // these assertions match the exact padding and break if the width changes.
                Assert.Contains("Selected_Objects_Only........................................... No ", log);
                Assert.Contains("Output_File_Path................................................ \"" + output + "\"", log);
                Assert.Contains("BimReviewFileVersion............................................", log);
                Assert.Contains("TEKLA.VERSION...................................................", log);
                Assert.Contains("XS_UNIQUE_ASSEMBLY_NUMBERS...................................... TRUE", log);

                XElement document = XElement.Load(output);
                var entities = document.Descendants("Entity").ToList();
                // One entity a part, each with a closed solid.
                var parts = XElement.Load(Path.Combine(model.Folder, "model.xml")).Elements().Where(element => element.Name == "Beam" || element.Name == "ContourPlate");
                foreach (string id in parts.Select(part => (string)part.Attribute("ID")))
                {
                    // Single also fails if a part is exported twice or not at all.
                    AssertClosed(entities.Single(entity => Value(entity, "ID") == id).Element("Body").Element("Solid"));
                }
                // The column's solid runs along its local X from 0 to its length; its transform puts it upright.
                XElement column = entities.Single(entity => Value(entity, "ID") == "101");
                // Stored coordinates: local X spans 0 to 3000, the column's length.
                Assert.Equal(new[] { 0.0, 3000.0 }, Extent(column, 0, false));
                // After the transform, global Z spans the same 0 to 3000, so local X is carried
                // onto global Z.
                Assert.Equal(new[] { 0.0, 3000.0 }, Extent(column, 2, true));
                // Global X spans -145 to 145, a section 290 wide centred on the column's axis.
                Assert.Equal(new[] { -145.0, 145.0 }, Extent(column, 0, true));

                XElement assembly = document.Descendants("Assembly").Single(candidate => Value(candidate, "ID") == "201");
                // Entities holds space-separated entity Index values, not part IDs; each index is
                // resolved to its entity and then to that entity's ID attribute.
                var assemblyParts = assembly.Element("Entities").Value.Split(' ').Select(index => Value(entities.Single(entity => (string)entity.Attribute("Index") == index), "ID")).ToList();
                Assert.Contains("101", assemblyParts);
                Assert.Contains("102", assemblyParts);

                XElement grid = document.Descendants("Grid").Single();
                // Numbered lines come first, then lettered ones, in this order.
                Assert.Equal(new[] { "1", "2", "A", "B" }, grid.Elements("GridLine").Select(line => (string)line.Attribute("Label")));
                // Each level pairs its sign-prefixed label with its Z elevation.
                Assert.Equal(new[] { "+0:0", "+3000:3000" }, grid.Elements("GridLevel").Select(level => (string)level.Attribute("Label") + ":" + (string)level.Attribute("Z")));
                // The 0.5 grey of options.ini is written as opaque ARGB hex: 0.5 × 255 = 127.5
                // comes out as 7F, which is 127.
                Assert.Equal("#FF7F7F7F", (string)document.Attribute("GridColor"));
            }
        }

        /// <summary>
        /// Every edge of every shell is walked once each way by the face loops.
        /// </summary>
        private static void AssertClosed(XElement solid)
        {
            // Each loop lists vertex indices in order; pairing each with the next and wrapping at
            // the end gives its directed edges, so loop 0 1 2 yields 0>1, 1>2 and 2>0.
            foreach (XElement shell in solid.Descendants("Shell"))
            {
                var edges = new System.Collections.Generic.List<string>();
                foreach (XElement loop in shell.Descendants("Loop"))
                {
                    string[] vertices = loop.Value.Split(' ');
                    edges.AddRange(vertices.Select((vertex, i) => vertex + ">" + vertices[(i + 1) % vertices.Length]));
                }
                // No directed edge may repeat; two loops walking an edge the same way would mean a
                // flipped face.
                Assert.Equal(edges.Count, edges.Distinct().Count());
                // Every edge must also be walked backwards by some loop, so none is left open;
                // with the check above, each edge appears exactly once each way.
                Assert.All(edges, edge => Assert.Contains(edge.Split('>')[1] + ">" + edge.Split('>')[0], edges));
            }
        }

        /// <summary>
        /// Lowest and highest coordinate (0 X, 1 Y, 2 Z) of the entity's vertices, as stored or moved by its transform.
        /// </summary>
        private static double[] Extent(XElement entity, int axis, bool global)
        {
            // Transform is read row by row, four numbers to a row: row axis gives three
            // coefficients, with the translation at index axis*4+3.
            double[] matrix = ((string)entity.Attribute("Transform")).Split(' ').Select(number => double.Parse(number, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            var values = entity.Descendants("Vertex").Select(vertex =>
            {
                double[] p = vertex.Value.Split(' ').Select(number => double.Parse(number, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                // The global value applies that row to the point with w = 1; for axis 2 it is
                // m[8]x + m[9]y + m[10]z + m[11].
                return global ? matrix[axis * 4] * p[0] + matrix[axis * 4 + 1] * p[1] + matrix[axis * 4 + 2] * p[2] + matrix[axis * 4 + 3] : p[axis];
            }).ToList();
            // Rounding to six places keeps floating error from the transform out of the exact
            // comparisons.
            return new[] { Math.Round(values.Min(), 6), Math.Round(values.Max(), 6) };
        }

        /// <summary>
        /// Returns the first Attribute child whose Key matches, or null when there is none.
        /// </summary>
        private static string Value(XElement owner, string key)
        {
            XElement attribute = owner.Elements("Attribute").FirstOrDefault(candidate => (string)candidate.Attribute("Key") == key);
            return attribute == null ? null : attribute.Value;
        }
    }
}
