/*
 * Xunit tests that drive the export dialog and its bolt-set and nut-material dialogs on the test
 * model, then read the written review file back, checking bolts, washers, nuts, holes, welds,
 * cuts, rebars and catalogue lists. Most tests open a TestModel, which points TEKLA_STANDIN_MODEL
 * at the model folder, and call Export, which deletes export.bswx, runs the dialog through
 * TestModel.ExportThroughDialog and returns the file's Model element. The private helpers pick
 * entities by the GUID that GuidOf builds from an object ID and reduce each solid to comparable
 * strings and boxes. SharedFiles empties the bolt-set and nut-map files under
 * CommonApplicationData for one test and puts them back afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Tekla.Structures;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;
using Xunit;

namespace BIMReview.Tests
{
    /// <summary>
    /// Each test opens its own TestModel in a using block, so every Export reads a freshly prepared
    /// model folder.
    /// </summary>
    public class BoltWeldTests
    {
        /// <summary>
        /// The bolt, washer and nut standards that the test model's screw database lists, as
        /// CatalogueListsAreReadOrExportedByMacro asserts for all three kinds.
        /// </summary>
        private static readonly string[] Standards = { "HV8.8", "CSK10.9" };

        [Fact]
        public void BoltsAndHolesFollowTheBoltSetsNutMaterialsAndOptions()
        {
            // SharedFiles starts the dialogs from empty Bolt.sets and NutMaterial.map, so only the
            // set and mappings made below are in effect.
            using (var model = new TestModel())
            using (new SharedFiles())
            {
                XElement review = Export(form =>
                {
                    // Splitting bolts lets a washer or nut that no bolt set claims become a child
                    // entity with its own material.
                    TestModel.Field<CheckBox>(form, "mSplitBoltsOptionCheckBox").Checked = true;
                    // Each combo column must offer the database's standards before a set is added;
                    // the row holds the set's name and then its bolt, washer and nut types.
                    WhenModal<BoltSetForm>(() => Click(form, "mDefineBoltSetButton"), sets =>
                    {
                        foreach (string column in new[] { "mBoltTypeNameColumn", "mWasherTypeNameColumn", "mNutTypeNameColumn" })
                        {
                            Assert.Equal(Standards, TestModel.Field<DataGridViewComboBoxColumn>(sets, column).Items.Cast<string>());
                        }
                        TestModel.Field<DataGridView>(sets, "mBoltSetGridView").Rows.Add("HV SET", "HV8.8", "HV8.8", "HV8.8");
                        TestModel.Field<Button>(sets, "mOKButton").PerformClick();
                    });
                    // The grid has one row per nut standard, and the material column offers an
                    // empty choice followed by the steel materials in catalogue order.
                    WhenModal<NutMaterialForm>(() => Click(form, "mNutMaterialsButton"), map =>
                    {
                        DataGridView grid = TestModel.Field<DataGridView>(map, "mNutMaterialGridView");
                        Assert.Equal(Standards, grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[0].Value));
                        Assert.Equal(new[] { "", "S355JR", "S275JR" }, TestModel.Field<DataGridViewComboBoxColumn>(map, "mMaterialColumn").Items.Cast<string>());
                        // A material chosen as the user does: the click starts the cell's edit (Mono shows no editing control).
                        grid.CurrentCell = grid.Rows[0].Cells[2];
                        // BeginEdit returns false if the cell cannot enter edit mode, so the
                        // assertion also proves the cell is editable.
                        Assert.True(grid.BeginEdit(true));
                        // Row 0 is HV8.8 and column 2 its washer material; row 1 is CSK10.9 and
                        // column 1 its nut material, which the countersunk assertions below rely
                        // on.
                        grid.Rows[0].Cells[2].Value = "S275JR";
                        grid.EndEdit();
                        grid.Rows[1].Cells[1].Value = "S355JR";
                        TestModel.Field<Button>(map, "mOkButton").PerformClick();
                    });
                });

                // Washer 1 and nut 1 of the matching set stay in the bolt; washer 2 is split off with its mapped material.
                XElement bolt = Entity(review, 6005);
                // Only the HV8.8 group matches the HV SET row, so only its name gets the "(Set)"
                // suffix.
                Assert.Equal("HV SET", Value(bolt, "Bolt Set"));
                Assert.Equal("HV8.8 (Set)", Value(bolt, "Name"));
                // Two bolts, each with two washers and a nut.
                Assert.Equal(2 * (0.25 + 2 * 0.03 + 0.07), double.Parse(Value(bolt, "Weight")), 6);
                // Eight lumps are two bolts of four each: washer 1, shaft, head and nut, with
                // washer 2 split off.
                Assert.Equal(8, Lumps(bolt).Count);
                // Centre is the midpoint of a box in x and y, so every lump of the bolt or its
                // children lies on one of the two bolt axes.
                Assert.All(Lumps(bolt).Concat(Children(review, bolt).SelectMany(Lumps)), lump => Assert.Contains(Centre(lump), new[] { "20250 50", "20350 50" }));
                // Washer 1 on the upper plate, shaft, head, and the nut under washer 2 under the lower plate.
                Assert.Equal(new[] { "20 24", "-46 24", "24 37", "-35 -19" }, Lumps(bolt).Select(lump => lump[2] + " " + lump[5]).Distinct());
                XElement washer = Children(review, bolt).Single();
                // The washer material S275JR was mapped in the nut-material dialog, and the same
                // material appears in the child's name.
                Assert.Equal(new[] { "S275JR", "W S275JR M20" }, new[] { Value(washer, "Material"), Value(washer, "Name") });
                // Washer 2 spans −19 to −15: it is 4 thick and sits directly above the nut.
                Assert.Equal(new[] { -19.0, -15.0 }, new[] { Lumps(washer).Min(lump => lump[2]), Lumps(washer).Max(lump => lump[5]) });
                // The countersunk group matches no set: its nut takes the mapped material, its washer none.
                XElement[] countersunk = Children(review, Entity(review, 6015)).ToArray();
                // With no washer material mapped, the split washer keeps the standard name as its
                // material, while the nut takes the mapped S355JR.
                Assert.Equal(new[] { "CSK10.9", "W CSK10.9 M16", "S355JR", "N S355JR M16" }, countersunk.SelectMany(child => new[] { Value(child, "Material"), Value(child, "Name") }));
                // Bolt group 6024 is the stud, whose six lumps are checked again when holes are
                // excluded.
                Assert.Equal(6, Lumps(Entity(review, 6024)).Count);

                // Upper plate: the slots of 6006 along X and the holes of 6007, which contain those of 6005.
                Assert.Equal(new[] { "11 10 0 0", "11 10 0 0", "13 0 0 0", "13 0 0 0" }, Holes(Entity(review, 6001)));
                // In the lower plate the slots of 6006 run along Y, because slots are rotated on
                // that layer.
                Assert.Equal(new[] { "11 0 0 0", "11 0 0 0", "11 0 10 0", "11 0 10 0" }, Holes(Entity(review, 6002)));
                Assert.Equal(new[] { "18 0 0 0", "18 0 0 0" }, Holes(Entity(review, 6011)));
                // Volumes less the holes: round 22 and 26 through 20, slots 22 wide and 10 longer through 20 and 15.
                Assert.Equal(400 * 200 * 20 - 2 * 20 * (Math.PI * 121 + Math.PI * 121 + 220 + Math.PI * 169), double.Parse(Value(Entity(review, 6001), "Volume")), 6);
                Assert.Equal(400 * 200 * 15 - 2 * 15 * (Math.PI * 121 + Math.PI * 121 + 220), double.Parse(Value(Entity(review, 6002), "Volume")), 6);

                // Excluding bolts removes the fastener entities, yet the plate keeps the same four
                // holes.
                review = Export(form => TestModel.Field<CheckBox>(form, "mExcludeBoltsOptionCheckBox").Checked = true);
                Assert.DoesNotContain(Entities(review), entity => Value(entity, "ElementType") == "IfcMechanicalFastener");
                Assert.Equal(4, Holes(Entity(review, 6001)).Count);

                // Without holes the bolts have no extent: only the studs are built. Unsplit, the washers and nuts stay in the bolts.
                review = Export(form => TestModel.Field<CheckBox>(form, "mExcludeHolesOptionCheckBox").Checked = true);
                Assert.Empty(review.Descendants("Hole"));
                // Only the stud 6024 remains a fastener, since its body does not depend on hole
                // extents.
                Assert.Equal(new[] { GuidOf(6024) }, Entities(review).Where(entity => Value(entity, "ElementType") == "IfcMechanicalFastener").Select(entity => (string)entity.Attribute("InstanceID")));
                review = Export(form => { });
                // Unsplit, each of the two bolts keeps both washers, giving 2 × 5 = 10 lumps and
                // no child entities.
                Assert.Equal(10, Lumps(Entity(review, 6005)).Count);
                Assert.Empty(new[] { 6005, 6006, 6015 }.SelectMany(id => Children(review, Entity(review, id))));
            }
        }

        [Fact]
        public void WeldsAreTiedToTheirPartsAndRebarsFollowTheirBars()
        {
            using (var model = new TestModel())
            {
                XElement review = Export(form => { });
                XElement beam = Entity(review, 6021);
                // Welds are the entities whose Kind attribute is "Weld"; both of them are tied to
                // beam 6021.
                XElement[] welds = Entities(review).Where(entity => (string)entity.Attribute("Kind") == "Weld").ToArray();
                Assert.Equal(new[] { GuidOf(6026), GuidOf(6027) }, welds.Select(weld => (string)weld.Attribute("InstanceID")));
                foreach (XElement weld in welds)
                {
                    // ParentEntity and OtherPart point at entities by their Index attribute, not
                    // by their GUID.
                    Assert.Equal((string)beam.Attribute("Index"), (string)weld.Attribute("ParentEntity"));
                    Assert.Equal((string)beam.Attribute("Assembly"), (string)weld.Attribute("Assembly"));
                    Assert.Equal((string)Entity(review, 6022).Attribute("Index"), (string)weld.Element("Weld").Attribute("OtherPart"));
                }
                // A SubWeld holds semicolon-separated points: the first weld yields two triangles
                // with 6 mm legs, the second a single two-point line.
                Assert.Equal(new[] { "24000 -75 150; 23994 -75 150; 24000 -75 156", "24000 75 150; 23994 75 150; 24000 75 156" }, welds[0].Element("Weld").Elements("SubWeld").Select(polygon => polygon.Value));
                Assert.Equal("24000 -75 -150; 24000 75 -150", welds[1].Element("Weld").Element("SubWeld").Value);
                // The beam's start is cut off below a slope from its top.
                Assert.Equal(new[] { "0", "2000", "300" }, Vertices(beam).Select(vertex => vertex.Split(' ')[0]).Distinct().OrderBy(x => x));

                // Bars of 16 along their centre lines, in the slab's assembly.
                XElement rebar = Entity(review, 6033);
                Assert.Equal((string)Entity(review, 6031).Attribute("Assembly"), (string)rebar.Attribute("Assembly"));
                // Each box is 16 across in its two cross directions, for example y 192 to 208 and
                // z 32 to 48, so it traces a bar of diameter 16 along its centre line.
                Assert.Equal(new[] { "25050 192 32 26950 208 48", "25050 792 32 26950 808 48", "25050 492 152 26950 508 168", "26942 492 40 26958 508 160" },
                    Lumps(rebar).Select(lump => string.Join(" ", lump)));

                review = Export(form => TestModel.Field<CheckBox>(form, "mExcludeWeldsOptionCheckBox").Checked = true);
                Assert.DoesNotContain(Entities(review), entity => (string)entity.Attribute("Kind") == "Weld");
                // Excluding welds leaves the cut, so the 300 vertex is still there.
                Assert.Contains("300", Vertices(Entity(review, 6021)).Select(vertex => vertex.Split(' ')[0]));
                review = Export(form =>
                {
                    TestModel.Field<CheckBox>(form, "mExcludeWeldsOptionCheckBox").Checked = true;
                    TestModel.Field<CheckBox>(form, "mExcludeCutsOptionCheckBox").Checked = true;
                });
                // Only the cut option removes the 300 vertex, leaving the beam ends at 0 and 2000.
                Assert.Equal(new[] { "0", "2000" }, Vertices(Entity(review, 6021)).Select(vertex => vertex.Split(' ')[0]).Distinct().OrderBy(x => x));
            }
        }

        [Fact]
        public void CatalogueListsAreReadOrExportedByMacro()
        {
            using (var model = new TestModel())
            {
                // The test model's screwdb.lis lists the same standards for all three kinds, which
                // is the basis of the Standards field.
                var screws = new ScrewDbLis(Path.Combine(model.Folder, "screwdb.lis"));
                Assert.Equal(new[] { Standards, Standards, Standards }, new[] { screws.BoltTypes, screws.WasherTypes, screws.NutTypes }.Select(list => list.ToArray()));
                var materials = new MaterialLis(Path.Combine(model.Folder, "Material.lis"));
                Assert.Equal(new[] { "S355JR", "S275JR" }, materials.SteelMaterials);
                Assert.Equal(new[] { "C30/37" }, materials.ConcreteMaterials);

                // Only lines of STARTLIST…ENDLIST blocks count; codes 1-100 are bolts, 101-200 nuts, 201-300 washers.
                string lis = Path.Combine(model.Folder, "other.lis");
                // Two OUT lines sit outside the blocks and are ignored; code 100 is a bolt, 200 a
                // nut, 3 a bolt again, 300 a washer, and 301 falls outside every range.
                File.WriteAllLines(lis, new[] { "A , 1 , 1 , OUT , 1", "STARTLIST", "A , 1 , 1 , B1 , 100", "A , 1 , 1 , N1 , 200", "ENDLIST",
                    "A , 1 , 1 , OUT , 101", "STARTLIST", "A , 1 , 1 , B1 , 3", "A , 1 , 1 , W1 , 300", "A , 1 , 1 , S1 , 301", "ENDLIST" });
                screws = new ScrewDbLis(lis);
                // B1 occurs twice yet is listed once, and S1 (code 301) is in no list.
                Assert.Equal("B1|W1|N1", string.Join("|", new[] { screws.BoltTypes, screws.WasherTypes, screws.NutTypes }.Select(list => string.Join(",", list))));
                File.WriteAllLines(lis, new[] { "MATERIAL_NAME \"GL24h\"; TYPE 5", " MATERIAL_NAME \"X\"; TYPE 1", "MATERIAL_NAME \"PVC\"; TYPE 9" });
                materials = new MaterialLis(lis);
                // TYPE 5 counts as timber and TYPE 9 as other; the indented line counts in no
                // list, so steel comes out empty.
                Assert.Equal("GL24h|PVC|", string.Join("|", new[] { materials.TimberMaterials, materials.OtherMaterials, materials.SteelMaterials }.Select(list => string.Join(",", list))));

                // Without the lists the dialogs write the export macros and run them (the host records the runs), into the
                // listed macro directories that have a modeling folder.
                string options = Path.Combine(model.Folder, "options.ini");
                // The NC folder is put first in XS_MACRO_DIRECTORY; the asserted log shows that
                // every run then came from the model's macros\modeling folder.
                File.WriteAllText(options, File.ReadAllText(options).Replace("XS_MACRO_DIRECTORY=", "XS_MACRO_DIRECTORY=" + Path.Combine(model.Folder, "NC") + ";"));
                File.Delete(Path.Combine(model.Folder, "screwdb.lis"));
                File.Delete(Path.Combine(model.Folder, "Material.lis"));
                // Building the bolt-set dialog is enough to trigger the bolt catalogue export, as
                // the first log line shows.
                new BoltSetForm().Dispose();
                using (new SharedFiles())
                {
                    // The dialog without the lists leaves the saved map as it was.
                    string map = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrivoRix Ltd", "BIMReview", "Tekla", "NutMaterial.map");
                    File.WriteAllText(map, "<NutMaterialMap><NutMaterialPair Nut=\"HV8.8\" Material=\"S355JR\" WasherMaterial=\"\" /></NutMaterialMap>");
                    // The dialog is shown without a modal loop, so pressing OK at once needs no
                    // timer.
                    using (var form = new NutMaterialForm())
                    {
                        form.Show();
                        TestModel.Field<Button>(form, "mOkButton").PerformClick();
                    }
                    Assert.Contains("S355JR", File.ReadAllText(map));
                }
                string macros = Path.Combine(model.Folder, "macros", "modeling");
                Assert.Contains("acmd_export_screw_database", File.ReadAllText(Path.Combine(macros, "Export Bolt Catalog.cs")));
                Assert.Contains("acmd_display_mat_dialog", File.ReadAllText(Path.Combine(macros, "Export Material Catalog.cs")));
                // Stripping the "RunMacro <macros>\Export " prefix leaves "Bolt", "Bolt" and
                // "Material"; any run from another directory would leave a different first word.
                Assert.Equal(new[] { "Bolt", "Bolt", "Material" }, File.ReadAllLines(Path.Combine(model.Folder, "host.log"))
                    .Select(line => line.Replace("RunMacro " + macros + Path.DirectorySeparatorChar + "Export ", string.Empty).Split(' ')[0]));
            }
        }

        [Fact]
        public void BoltKindsAndSizesComeFromTheScrewDatabaseByStandard()
        {
            using (var model = new TestModel())
            {
                var manager = new BoltHoleManager(new Model());
                // A full name with a size suffix and a null name both fall back to Unknown.
                Assert.Equal(new[] { ScrewItemType.BoltXOX, ScrewItemType.BoltCSK, ScrewItemType.Stud, ScrewItemType.Unknown, ScrewItemType.Unknown },
                    new[] { "HV8.8", "CSK10.9", "SD1", "HV8.8/M20", null }.Select(manager.GetBoltType).ToArray());
                manager.GetXOXBoltHeadParameters("HV8.8", 20, out double thickness, out double size);
                manager.GetCSKBoltHeadParameters("CSK10.9", 16, out double headDiameter);
                manager.GetXOXBoltHeadParameters("SD1", 19, out double studThickness, out double studSize);
                manager.GetWasherParameters("W HV8.8 M20", 20, out double washerThickness, out double outer, out double inner);
                manager.GetNutParameters("N HV8.8 M20", 20, out double nutThickness, out double corners, out double span);
                // The array is in the order of the out values: head thickness and size,
                // countersunk head diameter, stud head, washer thickness and outer and inner
                // diameters, then nut thickness, corner and flat widths.
                Assert.Equal(new[] { 13, 32, 32, 10, 32, 4, 37, 21, 16, 35, 32.0 }, new[] { thickness, size, headDiameter, studThickness, studSize, washerThickness, outer, inner, nutThickness, corners, span });
            }
        }

        [Fact]
        public void HolesInsideLargerHolesAreEliminatedAndComplexLayersResolved()
        {
            using (var model = new TestModel())
            {
                var manager = new BoltHoleManager(new Model());
                Func<int, Part> part = id => (Part)new Model().SelectModelObject(new Identifier(id));
                HoleGroupCollection upper = manager.CalculateHoles(part(6001), part(6001).GetSolid());
                // Each GUID keys one hole collection with a flag per bolt: the two holes of 6005
                // are eliminated, being inside the radius-13 holes of 6007 in the same plate.
                Assert.Equal(new[] { true, true, false, false, false, false }, new[] { 6005, 6006, 6007 }.SelectMany(id => upper.HoleCollections[Guid.Parse(GuidOf(id))].Select(hole => hole.Eliminated)));
                foreach (int id in new[] { 6002, 6011, 6012, 6002 })
                {
                    // CalculateHoles is given the lower plate twice; the layers are then resolved
                    // across all parts gathered so far.
                    manager.CalculateHoles(part(id), part(id).GetSolid());
                }
                manager.ResolveComplexHoles();

                // Slots in the first and second layer from the top, rotated on the odd one; the countersink on the top layer only.
                HoleCollection[] slotted = manager.ComplexBoltGroups[Guid.Parse(GuidOf(6006))].HoleCollectionList.ToArray();
                Assert.Equal(new[] { SlotDefinition.DirectionEnum.X, SlotDefinition.DirectionEnum.Y }, slotted.Select(layer => layer.SlotDefinition.Direction).ToArray());
                HoleCollection[] countersunk = manager.ComplexBoltGroups[Guid.Parse(GuidOf(6015))].HoleCollectionList.ToArray();
                // The countersink applies only to the top layer (radius 18, flagged True); the
                // layer below keeps the plain radius 9.
                Assert.Equal(new[] { "18 True", "9 False" }, countersunk.Select(layer => layer.Radius + " " + layer.Countersunk));

                // Oversized holes in the flagged layers only: the second from the top.
                var oversized = (BoltGroup)new Model().SelectModelObject(new Identifier(6005));
                oversized.Hole2 = true;
                oversized.SlottedHoleX = 3;
                var complex = new ComplexBoltGroup(oversized, false);
                // Layers are listed lower plate first, which fixes the order of the radii asserted
                // below.
                complex.HoleCollectionList.AddRange(new[] { 6002, 6001 }.Select(id => new HoleCollection(oversized, part(id).GetSolid(), manager)));
                complex.ResolveHoles();
                // Worked: the oversized layer of 6002 grows by half of 3, 11 + 1.5 = 12.5, while
                // 6001 stays at 11.
                Assert.Equal(new[] { 12.5, 11 }, complex.HoleCollectionList.Select(layer => layer.Radius));

                // An oversized hole given slot sizes is no slot: its volume is the round hole's.
                oversized.Hole1 = true;
                oversized.SlottedHoleY = 3;
                // Reflection writes the method's ref or out values back into this array, which is
                // why arguments[4] is read after Invoke.
                object[] arguments = { new Model(), oversized, part(6001), 0.0, 0.0 };
                // The work plane is saved before the call and set again after it, so later model
                // calls see the same plane whatever the method leaves.
                TransformationPlane plane = new Model().GetWorkPlaneHandler().GetCurrentTransformationPlane();
                // Passing true to CreateInstance allows a non-public parameterless constructor.
                typeof(BIMReviewExport).GetMethod("CalculateSingleHoleAreaVolume", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(typeof(BIMReviewExport), true), arguments);
                new Model().GetWorkPlaneHandler().SetCurrentTransformationPlane(plane);
                // Worked: π × 11² × 20 is the round hole through the 20 mm plate, with no slot
                // area added.
                Assert.Equal(Math.PI * 121 * 20, (double)arguments[4], 6);
            }
        }

        [Fact]
        public void BoltsLeaningOffTheModelAxesOrderTheirPartsAndCountBothFlanges()
        {
            using (var model = new TestModel())
            {
                // Bolt axes leaning in the YZ plane: one starting inside the upper plate, one from the beam's top through both flanges.
                Func<int, string, string, string, int, XElement> bolt = (id, origin, part, otherPart, cutLength) => XElement.Parse(string.Format(
                    "<BoltXYList ID='{0}' GUID='{1}' BoltStandard='HV8.8' BoltSize='20' Tolerance='2' CutLength='{2}' Origin='{3}' AxisX='1 0 0' AxisY='0 1 0.3' PartToBoltTo='{4}' PartToBeBolted='{5}'><BoltPosition X='0' Y='0' /></BoltXYList>",
                    id, GuidOf(id), cutLength, origin, part, otherPart));
                string modelFile = Path.Combine(model.Folder, "model.xml");
                XElement modelRoot = XElement.Load(modelFile);
                modelRoot.Add(bolt(6091, "20300 100 10", "6002", "6001", 100), bolt(6092, "23000 -30 150", "6021", "6021", 600));
                // Saving changes the file's write time, so ModelStore.Root loads the two added
                // bolts on its next read.
                modelRoot.Save(modelFile);
                Func<int, ModelObject> select = id => new Model().SelectModelObject(new Identifier(id));

                // The upper plate, entered behind the bolt position, comes first.
                Assert.Equal(new[] { 6001, 6002 }, BIMReviewExport.PartsBoltedInOrder((BoltGroup)select(6091)).Select(part => part.Identifier.ID));
                object[] arguments = { select(6021), select(6092) };
                // The bolt crosses both flanges of the beam, so two holes are counted.
                Assert.Equal(2, typeof(BIMReviewExport).GetMethod("CalculateHoleCountForProfileWithFlanges", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, arguments));
            }
        }

        [Fact]
        public void SlotShapeSizeAndRotation()
        {
            // Bolt size 20 with tolerance 2 gives a round hole of diameter 22, which sets the half
            // width of 11.
            Func<double, double, BoltGroup.BoltRotateSlotsEnum, SlotDefinition> slot = (x, y, rotation) =>
                new SlotDefinition(new BoltXYList { BoltSize = 20, Tolerance = 2, SlottedHoleX = x, SlottedHoleY = y, RotateSlots = rotation });
            // When both slot sizes are given the shape is square, as asserted: 32 is 22 + 10 and
            // 14 is (22 + 6) / 2.
            Assert.Equal(new[] { "Round X 10 11", "Round Y 6 11", "Square X 32 14" }, new[] { slot(10, 0, 0), slot(0, 6, 0), slot(10, 6, 0) }
                .Select(definition => string.Join(" ", definition.Shape, definition.Direction, definition.Length, definition.HalfWidth)));
            var rotated = new List<SlotDefinition.DirectionEnum>();
            foreach (BoltGroup.BoltRotateSlotsEnum rotation in new[] { BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_EVEN, BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_ODD, BoltGroup.BoltRotateSlotsEnum.ROTATE_SLOTS_PARALLEL })
            {
                for (int layer = 0; layer < 2; layer++)
                {
                    // A fresh definition is made for each layer, so each rotation starts from X.
                    SlotDefinition definition = slot(10, 0, rotation);
                    definition.Rotate(layer);
                    rotated.Add(definition.Direction);
                }
            }
            // EVEN turns layer 0 to Y, ODD turns layer 1, and PARALLEL turns neither.
            Assert.Equal("Y X X Y X X", string.Join(" ", rotated));
        }

        private static string GuidOf(int id)
        {
            // Pads the ID to 12 digits, so 6005 gives "0f1c0001-0000-4000-8000-000000006005".
            return "0f1c0001-0000-4000-8000-" + id.ToString("D12");
        }

        /// <summary>
        /// Exports the test model through the export dialog (whole model), the set-up changing the dialog first;
        /// answers the numbering prompt, the NC folder error and the closing message; the review file's Model.
        /// </summary>
        private static XElement Export(Action<ExportPluginForm> setUp)
        {
            string output = Path.Combine(Environment.GetEnvironmentVariable("TEKLA_STANDIN_MODEL"), "export.bswx");
            // Deleting the file first makes the existence check prove that this run wrote it; on
            // failure the assertion shows the dialog texts.
            File.Delete(output);
            List<string> texts = TestModel.ExportThroughDialog(setUp);
            Assert.True(File.Exists(output), string.Join("\n", texts));
            return XElement.Load(output).Element("Model");
        }

        /// <summary>
        /// Clicks a button of the export dialog, on its tab.
        /// </summary>
        private static void Click(ExportPluginForm form, string name)
        {
            // PerformClick raises Click only when the button can be selected, which a button on a
            // hidden tab page cannot.
            var button = TestModel.Field<Button>(form, name);
            Control page = button.Parent;
            // Walks up the parent chain to the tab page that holds the button.
            while (!(page is TabPage))
            {
                page = page.Parent;
            }
            TestModel.Field<TabControl>(form, "mTabControl").SelectedTab = (TabPage)page;
            button.PerformClick();
        }

        /// <summary>
        /// Runs the action that opens a modal dialog of type T and, once it shows, works it as the user does.
        /// </summary>
        private static void WhenModal<T>(Action open, Action<T> work) where T : Form
        {
            // The failure stays "did not open" unless a tick finds the dialog before open returns.
            Exception failure = new InvalidOperationException(typeof(T).Name + " did not open");
            // This Windows Forms timer ticks on the UI thread inside the modal message loop that
            // open starts.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(candidate => candidate.Modal && candidate.Visible);
                    if (dialog != null)
                    {
                        // The timer is stopped first, so later ticks cannot start work on the
                        // dialog a second time.
                        timer.Stop();
                        try
                        {
                            // Cleared before work runs, so an exception from work replaces it and
                            // success leaves null.
                            failure = null;
                            work(dialog);
                        }
                        catch (Exception exception)
                        {
                            failure = exception;
                        }
                        // Closing the dialog ends its modal loop, which lets open return even when
                        // work threw.
                        dialog.Close();
                    }
                };
                timer.Start();
                open();
            }
            if (failure != null)
            {
                // The failure is thrown only after open has returned and the timer is disposed.
                throw failure;
            }
        }

        private static IEnumerable<XElement> Entities(XElement review)
        {
            return review.Element("Entities").Elements("Entity");
        }

        private static XElement Entity(XElement review, int id)
        {
            // Single throws unless exactly one entity has the GUID.
            return Entities(review).Single(entity => (string)entity.Attribute("InstanceID") == GuidOf(id));
        }

        private static IEnumerable<XElement> Children(XElement review, XElement parent)
        {
            // A child names its parent by the parent's Index attribute.
            return Entities(review).Where(entity => (string)entity.Attribute("ParentEntity") == (string)parent.Attribute("Index"));
        }

        private static string Value(XElement entity, string key)
        {
            // Returns the text of the first Attribute element with that Key, or null if there is
            // none.
            return (string)entity.Elements("Attribute").FirstOrDefault(attribute => (string)attribute.Attribute("Key") == key);
        }

        private static IEnumerable<string> Vertices(XElement entity)
        {
            return entity.Element("Body").Element("Solid").Element("Vertices").Elements("Vertex").Select(vertex => vertex.Value);
        }

        /// <summary>
        /// The bounding box of each lump of the entity's solid: minimum x, y, z, then maximum x, y, z.
        /// </summary>
        private static List<double[]> Lumps(XElement entity)
        {
            XElement solid = entity.Element("Body").Element("Solid");
            // Vertex elements hold space-separated coordinates, and loops refer to them by index.
            double[][] vertices = Vertices(entity).Select(vertex => vertex.Split(' ').Select(double.Parse).ToArray()).ToArray();
            return solid.Elements("Lump").Select(lump =>
            {
                // Loop texts are space-separated vertex indices; a vertex shared by several loops
                // is counted once.
                double[][] points = lump.Descendants("Loop").SelectMany(loop => loop.Value.Split(' ')).Distinct().Select(index => vertices[int.Parse(index)]).ToArray();
                // Indices 0 to 2 are minima and 3 to 5 maxima of x, y and z, rounded to 6 decimals
                // so that the strings compare reliably.
                return Enumerable.Range(0, 6).Select(i => i < 3 ? points.Min(point => point[i]) : points.Max(point => point[i - 3])).Select(v => Math.Round(v, 6)).ToArray();
            }).ToList();
        }

        private static string Centre(double[] lump)
        {
            // For example, x from 20200 to 20300 and y from 0 to 100 give "20250 50".
            return string.Join(" ", (lump[0] + lump[3]) / 2, (lump[1] + lump[4]) / 2);
        }

        /// <summary>
        /// Each drilled hole: its start radius and slot vector, sorted.
        /// </summary>
        private static List<string> Holes(XElement entity)
        {
            // Sorting makes the comparison independent of the order of the holes.
            return entity.Element("Body").Element("Solid").Elements("Hole")
                .Select(hole => hole.Element("Start").Attribute("Radius").Value + " " + hole.Element("Start").Attribute("SlotVector").Value).OrderBy(hole => hole).ToList();
        }

        /// <summary>
        /// Keeps the shared Bolt.sets and NutMaterial.map (CommonApplicationData) as they were: an empty set of each
        /// for the test, the files (or their absence) restored afterwards.
        /// </summary>
        private sealed class SharedFiles : IDisposable
        {
            private static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrivoRix Ltd", "BIMReview", "Tekla");
            private readonly Dictionary<string, byte[]> mSaved = new Dictionary<string, byte[]>();
            /// <summary>
            /// The field initializer runs before the constructor creates the folders; LastOrDefault
            /// picks the highest missing one among the folder, its parent and its grandparent, or
            /// null when all exist.
            /// </summary>
            private readonly string mCreated = new[] { Folder, Path.GetDirectoryName(Folder), Path.GetDirectoryName(Path.GetDirectoryName(Folder)) }.LastOrDefault(folder => !Directory.Exists(folder));

            internal SharedFiles()
            {
                Directory.CreateDirectory(Folder);
                foreach (var file in new[] { Tuple.Create("Bolt.sets", "BoltSets"), Tuple.Create("NutMaterial.map", "NutMaterialMap") })
                {
                    string path = Path.Combine(Folder, file.Item1);
                    // A null value records that the file was absent, so Dispose deletes the file
                    // rather than restoring it.
                    mSaved[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;
                    // Each file is replaced by an empty root element: BoltSets or NutMaterialMap.
                    new XElement(file.Item2).Save(path);
                }
            }

            public void Dispose()
            {
                foreach (KeyValuePair<string, byte[]> saved in mSaved)
                {
                    if (saved.Value == null)
                    {
                        File.Delete(saved.Key);
                    }
                    else
                    {
                        File.WriteAllBytes(saved.Key, saved.Value);
                    }
                }
                if (mCreated != null)
                {
                    // Removing the highest folder that this test created also removes everything
                    // beneath it.
                    Directory.Delete(mCreated, true);
                }
            }
        }
    }
}
