/*
 * Converts a Tekla Structures model, or only the objects selected in its UI, into a StruWalker
 * model. ProcessTeklaModel walks the chosen objects once and hands parts, assemblies, welds,
 * grids, tasks and task dependencies to their handlers. It then makes a second pass for bolt
 * groups, resolves complex bolt holes, processes plug and slot welds, and finally totals assembly
 * area, volume and weight. ProcessPart and ProcessAssembly call each other and share the
 * GUID-keyed mPartMap and mAssemblyMap caches, so an assembly, or a part added to the model, that
 * is reached by both routes is converted once. Bolt holes are drilled into part solids either at
 * once or, for complex holes, after every bolt has been seen.
 */
#region Includes
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Diagnostics;
using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;
using AC.Shared.StruCad;
using AC.Shared.Utility;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using BIMReview.Common.Core.Logging;
using AC.Applications.StruWalker.Controls.Profiles;
using Tekla.Structures.Dialog;
using Tekla.Structures.Catalogs;
using Assembly = AC.Applications.StruWalker.Controls.Assembly;
using Grid = AC.Applications.StruWalker.Controls.Grid;
using Profile = AC.Applications.StruWalker.Controls.Profiles.Profile;
#endregion

namespace BIMReview
{    
    internal sealed partial class BIMReviewExport
    {        
        #region Public Methods   
        /// <summary>
        /// Returns true when the whole export pipeline ran, and false after logging and showing the
        /// message of any exception not caught per item. The progress bar is driven from 20 to 80
        /// during the main pass, then set to 85 and 90.
        /// </summary>
        internal bool ProcessTeklaModel(Model teklaModel, StruWalkerModel struwalkerModel, bool selectedObjectsOnly, ProgressForm progressForm)
        {           
            // Starts false so that, when exporting a selection, the grid is only rebuilt if a grid
            // plane or grid is among the selected objects; a full-model export sets it to true.
            bool buildGrid = false;

            // Stored in a field for use by the handlers called below.
            mWorkPlaneHandler = teklaModel.GetWorkPlaneHandler();
            // Export attribute and property definitions are loaded from the model folder before
            // any object is processed, because ProcessPart and ProcessAssembly check their counts
            // to decide whether to apply them.
            this.mUserAttributeLogic.LoadExportAttributesFromFile(teklaModel.GetInfo().ModelPath);
            this.mUserAttributeLogic.LoadExportPropertiesFromFile(teklaModel.GetInfo().ModelPath);

            ModelObjectEnumerator itemEnumerator = null;            
            ModelObjectEnumerator gridPlaneEnumerator = null;

            ModelObjectSelector teklaObjectSelector = teklaModel.GetModelObjectSelector();
            ModelObjectSelector gridPlaneSelector = teklaModel.GetModelObjectSelector();
            // Grid planes are always enumerated from the whole model, even when only a selection
            // is exported.
            gridPlaneEnumerator = gridPlaneSelector.GetAllObjectsWithType(ModelObject.ModelObjectEnum.GRID_PLANE);

            if (selectedObjectsOnly)
            {
                // The UI selector returns whatever is currently selected in the Tekla window, of
                // any type, so the type checks in the loop below filter it.
                itemEnumerator = new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();                
            }
            else
            {
                // Exporting the full model always rebuilds the grid.
                buildGrid = true;
                System.Type[] types;
                if (!mExcludeWelds)
                {
                    // Bolt groups are left out of this list because they are fetched in a separate
                    // pass after all parts exist.
                    types = new[] { typeof(Part), typeof(Tekla.Structures.Model.Assembly), typeof(Weld), typeof(PolygonWeld), typeof(LogicalWeld), typeof(Reinforcement), typeof(Task), typeof(TaskDependency) };
                }
                else
                {
                    // With welds excluded, no weld objects are requested, so the weld branch of
                    // the loop is never reached in a full-model export.
                    types = new[] { typeof(Part), typeof(Tekla.Structures.Model.Assembly), typeof(Reinforcement), typeof(Task), typeof(TaskDependency) };
                }
                itemEnumerator = teklaObjectSelector.GetAllObjectsWithType(types);
            }
            
            // The size is captured once and reused as the denominator of the progress percentage.
            int numberOfObjects = itemEnumerator.GetSize();
            int itemCounter = 0;
            int progressRange = ((itemEnumerator.GetSize() / 75) + 1);

            try
            {
                List<BaseWeld> weldsToProcess = new List<BaseWeld>();
                // Each object goes to exactly one handler according to its runtime type; objects
                // of other types are skipped but still counted for progress.
                while (itemEnumerator.MoveNext())
                {
                    try
                    {

                        // Parts are checked before assemblies; parts already converted through an
                        // earlier assembly come back from the mPartMap cache.
                        if (itemEnumerator.Current is Part)
                        {
                            ProcessPart(itemEnumerator.Current as Part, struwalkerModel, teklaModel);
                        }
                        else if (itemEnumerator.Current is Tekla.Structures.Model.Assembly)
                            ProcessAssembly(itemEnumerator.Current as Tekla.Structures.Model.Assembly, struwalkerModel, teklaModel, true);
                        else if (itemEnumerator.Current is BaseWeld)
                        {
                            // A weld counts as plug or slot if either its upper or lower weld type
                            // is plug or slot.
                            BaseWeld w = itemEnumerator.Current as BaseWeld;
                            //Plug and slot welds are deferred until the bolts have been processed
                            if ((w.TypeAbove == BaseWeld.WeldTypeEnum.WELD_TYPE_PLUG) || (w.TypeAbove == BaseWeld.WeldTypeEnum.WELD_TYPE_SLOT)
                                || (w.TypeBelow == BaseWeld.WeldTypeEnum.WELD_TYPE_PLUG) || (w.TypeBelow == BaseWeld.WeldTypeEnum.WELD_TYPE_SLOT))
                                weldsToProcess.Add(w);
                            else
                                ProcessWeld(itemEnumerator.Current as BaseWeld, struwalkerModel, teklaModel);
                        }
                        else if ((itemEnumerator.Current is GridPlane || itemEnumerator.Current is Tekla.Structures.Model.Grid))
                            buildGrid = true;
                        else if (itemEnumerator.Current is Task)
                        {
                            // Tasks are grouped by the ID of their scenario; a task with no
                            // scenario is dropped.
                            Task task = itemEnumerator.Current as Task;
                            if (task != null && task.Scenario != null)
                            {
                                // The first task of a scenario creates its list; later tasks of
                                // the same scenario append to it.
                                if (TeklaScenarioTaskMap.ContainsKey(task.Scenario.Identifier.ID))
                                    TeklaScenarioTaskMap[task.Scenario.Identifier.ID].Add(task);
                                else
                                {
                                    List<Task> taskList = new List<Task> { task };
                                    TeklaScenarioTaskMap.Add(task.Scenario.Identifier.ID, taskList);
                                }
                            }
                        }
                        else if (itemEnumerator.Current is TaskDependency)
                            TeklaTaskDependencies.Add(itemEnumerator.Current as TaskDependency);
                    }
                    catch (System.ApplicationException)
                    {
                        // An object whose handler throws ApplicationException or
                        // InvalidCastException is skipped, and it also skips the counter increment
                        // below, so progress does not advance for it.
                        continue;
                    }
                    catch (System.InvalidCastException)
                    {
                        continue;
                    }

                    // Only reached when the object was handled without one of the two caught
                    // exceptions.
                    itemCounter++;
                    // Maps the fraction done onto the 20 to 80 range; for example, item 50 of 200
                    // gives 0.25 times 60 plus 20, which is 35. With zero objects the loop body
                    // never runs, so no division by zero occurs.
                    progressForm.UpdateProgress(Convert.ToInt16(((double)itemCounter / numberOfObjects) * 60 + 20), "Exporting " + itemCounter.ToString() + " out of " + numberOfObjects.ToString() + " Items");
                }

                // Any existing grid is replaced by a fresh one holding only the lines produced
                // from the grid planes enumerated above.
                if (buildGrid && gridPlaneEnumerator != null)
                {
                    struwalkerModel.Grid = new Grid();
                    struwalkerModel.Grid.Lines = new List<GridLine>();
                    
                    while (gridPlaneEnumerator.MoveNext())
                        ProcessGridPlane(gridPlaneEnumerator.Current as GridPlane, struwalkerModel);
                }
                            
                // The bolt pass runs after every part is in mPartMap and mBoltHoleManager, so bolt
                // groups can be attached to parts that already exist.
                if (!mExcludeBolts)
                {
                    // A selection is walked again from the start, relying on its bolt groups being
                    // among the selected objects; a full export queries all bolt groups instead.
                    if (selectedObjectsOnly)
                        itemEnumerator.Reset();
                    else
                        itemEnumerator = teklaObjectSelector.GetAllObjectsWithType(new Type[] { typeof(BoltGroup) });
                    while (itemEnumerator.MoveNext())
                    {
                        try
                        {
                            // Non-bolt objects in a re-walked selection are ignored here.
                            if (itemEnumerator.Current is BoltGroup)
                                ProcessBoltGroup(itemEnumerator.Current as BoltGroup, struwalkerModel, teklaModel);
                        }
                        catch (System.ApplicationException)
                        {
                            continue;
                        }
                        catch (System.InvalidCastException)
                        {
                            continue;
                        }
                    }
                }

                // From here on progress no longer advances per object.
                progressForm.UpdateProgress(85, "Saving Data, please wait");

                // Complex holes are resolved only after the bolt pass, because they need every
                // bolt group to be known.
                if (!mExcludeHoles)
                    ProcessBoltHoles();

                // Plug and slot welds are processed after bolts and after complex holes have been
                // drilled; with welds excluded, any deferred welds from a selection are discarded.
                if (!mExcludeWelds)
                {
                    //Process the deferred welds after the bolts
                    foreach (BaseWeld weld in weldsToProcess)
                    {
                        try
                        {
                            ProcessWeld(weld, struwalkerModel, teklaModel);
                        }
                        catch (System.ApplicationException)
                        {
                            continue;
                        }
                        catch (System.InvalidCastException)
                        {
                            continue;
                        }
                    }
                }
                // Runs last so that every part entity and its area, volume and weight attributes
                // already exist.
                RecalculateAssemblyAreaVolumeWeight(struwalkerModel);
                progressForm.UpdateProgress(90, "Saving Data, please wait");
                return true;
            }
            catch (Exception ex)
            {
                // Any other exception ends the whole export; the full stack trace is logged
                // separately at Traffic level.
                Logger.Instance.LogMessage("ProcessTeklaModel Exception", LogMessageType.Exception, null, ex);
                Logger.Instance.LogMessage(ex.StackTrace, LogMessageType.Traffic);
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return false;
            }
        }

        #endregion        

        #region Private Methods
        /// <summary>
        /// Overwrites each assembly's area, volume and weight with the sum over its own entities
        /// plus the entities of the assemblies returned by GetChildAssemblies(true), and does
        /// nothing unless mModifyWeights is set.
        /// </summary>
        private void RecalculateAssemblyAreaVolumeWeight(StruWalkerModel struwalkerModel)
        {
            if (!mModifyWeights)
                return;

            // Attribute definitions are looked up once and used as keys into each entity's
            // attribute collection.
            AttributeDefinition areaKey = struwalkerModel.GetAttributeDefinition(AreaAttributeKey);
            AttributeDefinition volumeKey = struwalkerModel.GetAttributeDefinition(VolumeAttributeKey);
            AttributeDefinition weightKey = struwalkerModel.GetAttributeDefinition(WeightAttributeKey);

            // Totals are built from entity attributes only, never from another assembly's stored
            // totals, so the order in which assemblies are visited does not change the result.
            foreach (Assembly assembly in struwalkerModel.Assemblies)
            {
                double assemblyArea = 0;
                double assemblyVolume = 0;
                double assemblyWeight = 0;

                foreach (Entity entity in assembly.Entities)
                {
                    // An entity missing an attribute contributes zero; areas are summed in square
                    // millimetres, volumes in cubic millimetres and weights in kilograms.
                    assemblyArea += entity.Attributes.ContainsKey(areaKey) ? ((Area)entity.Attributes[areaKey]).MillimetersSquared : 0.0;
                    assemblyVolume += entity.Attributes.ContainsKey(volumeKey) ? ((Volume)entity.Attributes[volumeKey]).MillimetersCubed : 0.0;
                    assemblyWeight += entity.Attributes.ContainsKey(weightKey) ? ((Mass)entity.Attributes[weightKey]).Kilograms : 0.0;
                }

                // For example, an assembly with entities of 10 kg and 5 kg and one child holding a
                // 3 kg entity ends with a weight of 18 kg.
                foreach (Assembly subAssembly in assembly.GetChildAssemblies(true))
                {
                    double subAssemblyArea = 0;
                    double subAssemblyVolume = 0;
                    double subAssemblyWeight = 0;

                    foreach (Entity entity in subAssembly.Entities)
                    {
                        subAssemblyArea += entity.Attributes.ContainsKey(areaKey) ? ((Area)entity.Attributes[areaKey]).MillimetersSquared : 0.0;
                        subAssemblyVolume += entity.Attributes.ContainsKey(volumeKey) ? ((Volume)entity.Attributes[volumeKey]).MillimetersCubed : 0.0;
                        subAssemblyWeight += entity.Attributes.ContainsKey(weightKey) ? ((Mass)entity.Attributes[weightKey]).Kilograms : 0.0;
                    }

                    // Child totals are added after each child is summed, so each child's entities
                    // are counted once per returned child assembly.
                    assemblyArea += subAssemblyArea;
                    assemblyVolume += subAssemblyVolume;
                    assemblyWeight += subAssemblyWeight;
                }

                // The sums are cast back to the Area, Volume and Mass types, using the same units
                // they were read in.
                assembly.SetAttribute(AreaAttributeKey, (Area)assemblyArea);
                assembly.SetAttribute(VolumeAttributeKey, (Volume)assemblyVolume);
                assembly.SetAttribute(WeightAttributeKey, (Mass)assemblyWeight);
            }
        }

        /// <summary>
        /// Drills every hole in the collection that is not marked eliminated into the given solid.
        /// transformToPart is the part's local-to-global transform, so its inverse moves hole
        /// points and directions from model coordinates into the solid's local space.
        /// </summary>
        private void ProcessSolidHoles(BrepSolid struwalkerSolid, Matrix4 transformToPart, HoleGroupCollection holeGroupCollection)
        {
            Matrix4 inverseTransformToPart;
            // The inverse is computed once and shared by all holes in every collection.
            transformToPart.GetInverseAffine(out inverseTransformToPart);

            // Each hole collection belongs to one bolt group and carries that group's coordinate
            // system, radius, countersink flag and optional slot definition.
            foreach (HoleCollection holeCollection in holeGroupCollection.HoleCollections.Values)
            {
                Tekla.Structures.Geometry3d.CoordinateSystem holeGroupCoords = holeCollection.BoltGroupCoords;

                foreach (BoltHole hole in holeCollection)
                {
                    if (!hole.Eliminated)
                    {
                        Tekla.Structures.Geometry3d.Vector axisZ = holeGroupCoords.AxisZ();

                        // Directions use only the 3x3 rotation part of the inverse, so the
                        // translation does not shift the axis.
                        Vector3 axis = inverseTransformToPart.Matrix3 * ConvertDirection(axisZ);
                        // Both end points are moved into part-local space; the bore starts at the
                        // start point and the second hole is placed at the end point.
                        Vector3 p1 = inverseTransformToPart * ConvertPosition(hole.StartPoint);
                        Vector3 p2 = inverseTransformToPart * ConvertPosition(hole.EndPoint);

                        // Both holes begin as round with the collection radius; the branches below
                        // may change the shape, radius or slot of one of them.
                        Drill.Hole boreHole = new Drill.Hole(Drill.Hole.HoleShape.Round, p1, axis, holeCollection.Radius);
                        Drill.Hole countersunkTop = new Drill.Hole(Drill.Hole.HoleShape.Round, p2, axis, holeCollection.Radius);

                        // With no slot definition the hole stays round, and only a countersunk
                        // hole changes its end hole.
                        if (holeCollection.SlotDefinition == null)
                        {
                            // A countersunk hole halves the radius of the end hole; for example, a
                            // radius of 11 becomes 5.5 at the end point.
                            if (holeCollection.Countersunk)
                                countersunkTop.Radius = 0.5 * countersunkTop.Radius;
                        }
                        else
                        {
                            // A slotted hole keeps its end hole at the collection radius and only
                            // reshapes the bore.
                            if (holeCollection.SlotDefinition.Shape == SlotDefinition.ShapeEnum.Square)
                                boreHole.Shape = Drill.Hole.HoleShape.Square;
                            // The slot vector is the slot length along the bolt group's X or Y
                            // axis, turned into part-local space; any other direction value leaves
                            // the bore without a slot vector.
                            if (holeCollection.SlotDefinition.Direction == SlotDefinition.DirectionEnum.X)
                                boreHole.SlotVector = holeCollection.SlotDefinition.Length * (inverseTransformToPart.Matrix3 * ConvertDirection(holeGroupCoords.AxisX));
                            else if (holeCollection.SlotDefinition.Direction == SlotDefinition.DirectionEnum.Y)
                                boreHole.SlotVector = holeCollection.SlotDefinition.Length * (inverseTransformToPart.Matrix3 * ConvertDirection(holeGroupCoords.AxisY));
                            // For slots the bore radius is replaced by the slot half width.
                            boreHole.Radius = holeCollection.SlotDefinition.HalfWidth;
                        }
                        // The bore and end holes are passed together and cut into the solid in
                        // place.
                        Drill.DrillHole(struwalkerSolid, boreHole, countersunkTop, false);
                    }
                }
            }
        }
    
        /// <summary>
        /// Runs once after the bolt pass to drill the complex holes that ProcessPart deferred.
        /// </summary>
        private void ProcessBoltHoles()
        {

            // Returns at once when holes are excluded.
            if (mExcludeHoles)
                return;

            // Must come before the loop, because ContainsComplex and the hole data read below
            // depend on all bolt groups having been resolved together.
            mBoltHoleManager.ResolveComplexHoles();

            // Unlike normal holes, for complex holes we have to actually mess around with the geomtery.
            // So we were spared of messing with the entity bodies until we could figure out if this was necessary. 
            foreach (Guid objectGuid in mPartMap.Keys)
            {
                // Only parts stored in mPartMap are visited, which excludes parts converted with
                // addToModel set to false, such as those merged into girder bodies.
                HoleGroupCollection holeGroupCollection = mBoltHoleManager.GetHoleGroupCollection(objectGuid);
                if (holeGroupCollection.ContainsComplex)
                {
                    Entity outPart = null;
                    if (mPartMap.TryGetValue(objectGuid, out outPart))
                    {
                        // The body is extracted into an editable BrepSolid, drilled, and then
                        // assigned back as the body's source solid.
                        BrepSolid struwalkerSolid = outPart.Body.ExtractBrepSolid();

                        // The entity transform passed here is the same local-to-global matrix used
                        // when the part's entity was created, so holes land in the same local
                        // space.
                        ProcessSolidHoles(struwalkerSolid, outPart.EntityTransform, holeGroupCollection);

                        // MemoryMappedBrepSolids do not allow modification of the underlying data
                        outPart.Body.SourceSolid = struwalkerSolid;
                    }
                }
            }
        }

        /// <summary>
        /// Converts one Tekla part into an entity and returns it, or returns null for a null part
        /// or a part for which no solid could be extracted. With addToModel set, the entity is also
        /// added to the model and mPartMap, placed in its assembly, and given its rebar and bolts;
        /// without it, a new entity is built on every call and left to the caller.
        /// </summary>
        private Entity ProcessPart(Part teklaPart, StruWalkerModel struwalkerModel, Model teklaModel, bool addToModel = true)
        {
            if (teklaPart != null)
            {
                Entity partEntity = null;
                // A part already in mPartMap is returned as is, with none of the steps below
                // repeated.
                if (!mPartMap.TryGetValue(teklaPart.Identifier.GUID, out partEntity))
                {
                    // Solid creation modes are tried in this order, and the first one that
                    // ExtractSolid turns into a non-null solid is used.
                    Tekla.Structures.Model.Solid.SolidCreationTypeEnum[] solidCreationOptions = new Tekla.Structures.Model.Solid.SolidCreationTypeEnum[]
                    {
                        Tekla.Structures.Model.Solid.SolidCreationTypeEnum.PLANECUTTED,
                        Tekla.Structures.Model.Solid.SolidCreationTypeEnum.FITTED,
                        Tekla.Structures.Model.Solid.SolidCreationTypeEnum.NORMAL_WITHOUT_EDGECHAMFERS,
                        Tekla.Structures.Model.Solid.SolidCreationTypeEnum.HIGH_ACCURACY,
                        Tekla.Structures.Model.Solid.SolidCreationTypeEnum.RAW,                        
                        Tekla.Structures.Model.Solid.SolidCreationTypeEnum.NORMAL                        
                    };

                    // When both welds and cuts are excluded, only the raw and normal modes are
                    // tried.
                    if (mExcludeWelds && mExcludeCuts)
                    {
                        solidCreationOptions = new Tekla.Structures.Model.Solid.SolidCreationTypeEnum[] { Tekla.Structures.Model.Solid.SolidCreationTypeEnum.RAW,
                                                                                                          Tekla.Structures.Model.Solid.SolidCreationTypeEnum.NORMAL};
                    }

                    Solid teklaSolid = null;
                    BrepSolid txSolid = null;

                    foreach (Tekla.Structures.Model.Solid.SolidCreationTypeEnum type in solidCreationOptions)
                    {
                        // teklaSolid keeps the Tekla solid of the mode that succeeded, because
                        // hole calculation below uses it.
                        teklaSolid = teklaPart.GetSolid(type);

                        txSolid = ExtractSolid(teklaSolid);
                        if (txSolid != null)
                            break;
                    }
                    // When every mode fails, no entity is created and partEntity stays null.
                    if (txSolid != null)
                    {
                        // Transform to local coordinates
                        AC.Shared.Geometry.CoordinateSystem lc = ConvertCoordinateSystem(teklaPart.GetCoordinateSystem());
                        // The solid is moved from model coordinates into the part's own coordinate
                        // system.
                        txSolid.TransformGlobalToLocal(lc);
                        // The part's coordinate system, as a matrix, becomes both the entity
                        // transform and the transform whose inverse ProcessSolidHoles uses.
                        Matrix4 inverseAffine = lc;
                        if (!mExcludeHoles)
                        {
                            // Holes are calculated against the Tekla solid in model coordinates
                            // and recorded in mBoltHoleManager for later use by ProcessBoltHoles.
                            HoleGroupCollection holeGroupCollection = mBoltHoleManager.CalculateHoles(teklaPart, teklaSolid);
                            // We can't really do anything with complex holes until we've seen all the bolts, and there's no guarantee of that time
                            // We'll mess with the bodies at the end, if they are actually required.
                            if (!holeGroupCollection.ContainsComplex)
                                ProcessSolidHoles(txSolid, inverseAffine, holeGroupCollection);
                        }
                        
                        // Create entity
                        Body partBody = new Body(struwalkerModel, txSolid, false);
                        // The entity colour comes from the part's class.
                        partEntity = new Entity(struwalkerModel, partBody, inverseAffine, GetClassColour(teklaPart.Class));

                        // User attributes and report properties are applied only when any are
                        // configured.
                        if (mUserAttributeLogic.UserAttributes.Count > 0)
                            mUserAttributeLogic.ApplyUserAttributes(teklaPart, partEntity, struwalkerModel);
                        if (mUserAttributeLogic.ReportProperties.Count > 0)
                            mUserAttributeLogic.ApplyReportProperties(teklaPart, partEntity, struwalkerModel);

                        Assembly partAssembly = null;
                        if (addToModel)
                        {
                            struwalkerModel.AddEntity(partEntity);
                            // Recording the GUID here means later calls for the same part, for
                            // example from ProcessAssembly, return this entity.
                            mPartMap.Add(teklaPart.Identifier.GUID, partEntity);

                            // Create an assembly
                            if (mExportAsAssemblies || mExportObjectsInAssemblies)
                            {
                                // Find the assembly it belongs to
                                Tekla.Structures.Model.Assembly teklaAssembly = teklaPart.GetAssembly();
                                if (teklaAssembly != null)
                                {
                                    // Returns the cached assembly when one exists; otherwise it
                                    // creates one and, with override set to false, processes its
                                    // parts only when objects are not exported inside assemblies.
                                    partAssembly = ProcessAssembly(teklaAssembly, struwalkerModel, teklaModel, false);
                                    partAssembly.AddEntity(partEntity);
                                }
                            }
                        }

                        // Apply key attributes last as they may use other values that need to be set first by user attributes
                        ApplyAttributes(teklaPart, partEntity, partAssembly, teklaModel);

                        // Apply profile attributes
                        Profile profile = mProfileData.GetPartProfile(teklaPart, partEntity.Attributes[struwalkerModel.GetAttributeDefinition(ProfileAttributeKey)].ToString());

                        // Profile attributes are applied and the profile registered with the model
                        // only when a profile was found.
                        if (profile != null)
                        {
                            ApplyProfileAttributes(partEntity, profile);
                            struwalkerModel.AddProfile(profile);
                        }

                        bool isConcrete = false;
                        // A part counts as concrete only when its material string is listed in
                        // TeklaMaterialList as a concrete material; this chooses both the plot
                        // file template and whether rebar is exported.
                        if (TeklaMaterialList.ContainsKey(teklaPart.Material.MaterialString) && TeklaMaterialList[teklaPart.Material.MaterialString] == MaterialItem.MaterialItemTypeEnum.MATERIAL_CONCRETE)
                            isConcrete = true;

                        // Drawing file output
                        if (AttachDrawingsChecked)
                        {
                            string partPlotFileName = null;
                            // Concrete and steel parts read different advanced options for their
                            // drawing plot file name templates.
                            if (isConcrete)
                                TeklaStructuresSettings.GetAdvancedOption("XS_DRAWING_PLOT_FILE_NAME_C", ref partPlotFileName);
                            else
                                TeklaStructuresSettings.GetAdvancedOption("XS_DRAWING_PLOT_FILE_NAME_W", ref partPlotFileName);

                            #region Choose Properties for parts
                            // The list is cloned so that names added for one object do not build
                            // up in the shared DrawingTemplateNames list.
                            ArrayList templateNames = (ArrayList)DrawingTemplateNames.Clone();
                            // Each match is the text after a colon up to the next percent sign;
                            // for example, in "A%B:NAME%" the match is "NAME".
                            Regex PropertiesSort = new Regex("(?<=%*?:).*?(?=%)", RegexOptions.Singleline);
                            MatchCollection matches = PropertiesSort.Matches(partPlotFileName);

                            foreach (Match match in matches)
                            {
                                // Each name is requested both as is and with the user-defined
                                // drawing prefix.
                                templateNames.Add(match.Value);
                                templateNames.Add("DRAWING.USERDEFINED." + match.Value);
                            }

                            Hashtable allProperties = new Hashtable();
                            // User properties and the string and integer report properties for the
                            // collected names are all gathered into one table, which fills the
                            // template.
                            teklaPart.GetAllUserProperties(ref allProperties);
                            teklaPart.GetStringReportProperties(templateNames, ref allProperties);
                            teklaPart.GetIntegerReportProperties(templateNames, ref allProperties);

                            // The template is replaced by the resolved file name, which is then
                            // matched against drawing files.
                            partPlotFileName = GetDrawingPlotFileName(partPlotFileName, templateNames, allProperties);
                            #endregion

                            bool drawingMissing = true;

                            // Files match when their name without extension equals the resolved
                            // name exactly, as an ordinal string comparison.
                            FileInfo[] SelectedfileInfos = FileInfoList
                                .Where(f => Path.GetFileNameWithoutExtension(f.Name) == partPlotFileName)
                                .ToArray();
                            // Every matching file is registered with the drawings container as a
                            // part drawing and its name is stored on the entity's body.
                            foreach (FileInfo fileInfo in SelectedfileInfos)
                            {
                                struwalkerModel.DrawingsContainer.GetOrAddDXFFile(fileInfo.FullName, DrawingFile.DrawingType.Part);
                                partEntity.Body.SetAttribute<string>(DrawingAttributeKey, Path.GetFileName(fileInfo.Name));
                                drawingMissing = false;
                            }   
                            // drawingMissing stays true only when no file matched; the expected
                            // name is then recorded as missing.
                            if (drawingMissing)
                            {
                                // Missing names are collected for reporting rather than failing
                                // the export.
                                mMissingDrawingFiles.Add(partPlotFileName);
                            }
                        }

                        // Children are only attached to parts that were added to the model.
                        if (addToModel)
                        {
                            // Export rebar as assembly child
                            if (isConcrete && mExportAsAssemblies && !mExportObjectsInAssemblies)
                            {
                                // Rebar becomes a child of the part's assembly only when
                                // assemblies are exported without their objects.
                                foreach (Reinforcement partRebar in teklaPart.GetReinforcements())
                                    ProcessReinforcement(partRebar, partAssembly, struwalkerModel);
                            }

                            // Export bolts as assembly child
                            if (!mExcludeBolts && mExportAsAssemblies && !mExportObjectsInAssemblies)
                            {
                                // Only bolt groups whose bolt-to part is this part are handled, so
                                // a group shared by several parts is handled from one part.
                                foreach (BoltGroup boltGroup in teklaPart.GetBolts())
                                {
                                    if (boltGroup != null && boltGroup.PartToBoltTo.Identifier.GUID == teklaPart.Identifier.GUID)
                                    {
                                        System.Collections.Hashtable nameReportProperty = new System.Collections.Hashtable();

                                        // The bolt group's NAME report property is read to
                                        // identify studs.
                                        boltGroup.GetStringReportProperties(new System.Collections.ArrayList() { "NAME" }, ref nameReportProperty);

                                        // Site bolts are always exported; workshop bolts only when
                                        // their NAME maps to a stud bolt type.
                                        if (boltGroup.BoltType == BoltGroup.BoltTypeEnum.BOLT_TYPE_SITE || (boltGroup.BoltType == BoltGroup.BoltTypeEnum.BOLT_TYPE_WORKSHOP && nameReportProperty.Count > 0 && this.mBoltHoleManager.GetBoltType(nameReportProperty["NAME"].ToString()) == ScrewItemType.Stud))
                                            ProcessBoltGroup(boltGroup, struwalkerModel, teklaModel);
                                    }
                                }
                            }
                        }
                    }
                }
                // This is the cached entity, the new entity, or null when no solid could be made.
                return partEntity;
            }

            return null;
        }

        /// <summary>
        /// Converts a Tekla assembly into a StruWalker assembly and returns it, reusing the one in
        /// mAssemblyMap when the GUID has already been seen. overrideObjectsInAssemblies forces
        /// export of child assemblies and parts even when mExportObjectsInAssemblies is set; the
        /// top-level call from ProcessTeklaModel passes true.
        /// </summary>
        private Assembly ProcessAssembly(Tekla.Structures.Model.Assembly teklaAssembly, StruWalkerModel struwalkerModel, Model teklaModel, bool overrideObjectsInAssemblies = false)
        {
            Assembly assembly = null;
            if (!mAssemblyMap.TryGetValue(teklaAssembly.Identifier.GUID, out assembly))
            {
                // New assemblies are added to the model before attributes are applied.
                assembly = new Assembly(struwalkerModel);
                struwalkerModel.AddAssembly(assembly);
                ApplyAttributes(teklaAssembly, assembly);

                if (mUserAttributeLogic.UserAttributes.Count > 0)
                    mUserAttributeLogic.ApplyUserAttributes(teklaAssembly, assembly, struwalkerModel);
                if (mUserAttributeLogic.ReportProperties.Count > 0)
                    mUserAttributeLogic.ApplyReportProperties(teklaAssembly, assembly, struwalkerModel);

                // The assembly is cached before its parts are processed, so when ProcessPart calls
                // back into ProcessAssembly for the same assembly it gets this instance instead of
                // recursing or creating a duplicate.
                mAssemblyMap.Add(teklaAssembly.Identifier.GUID, assembly);

                // When objects are exported in assemblies and no override is given, the assembly
                // is created empty here and parts add themselves to it from ProcessPart.
                if (!mExportObjectsInAssemblies || overrideObjectsInAssemblies)
                {
                    // Export all child assemblies
                    foreach (Tekla.Structures.Model.Assembly teklaChildAssembly in teklaAssembly.GetSubAssemblies())
                    {
                        // Child assemblies are processed recursively without override and linked
                        // to this assembly as their parent.
                        Assembly childAssembly = ProcessAssembly(teklaChildAssembly, struwalkerModel, teklaModel, false);
                        childAssembly.ParentAssembly = assembly;
                    }
                    
                    // Handle girders specially as they consist of one main bent plate and many plate secondaries
                    // These uniquely need to be joined together to form a single thin solid body plate since they
                    // share holes and will otherwise overlap and report inflated weight and surface/volume properties
                     
                    if (mMergeGirders && teklaAssembly.Name == "GIRDER")
                    {
                        // The main part is added first, and its transform becomes the local frame
                        // of the merged body.
                        List<Entity> entities = new List<Entity>();

                        // Main part is the girder now                    
                        Tekla.Structures.Model.Part teklaMainPart = teklaAssembly.GetMainPart() as Tekla.Structures.Model.Part;
                        // Parts are built with addToModel set to false, so they are neither added
                        // to the model nor cached in mPartMap; only the merged entity is added
                        // below.
                        entities.Add(ProcessPart(teklaMainPart, struwalkerModel, teklaModel, false));

                        // Process the secondaries which are normally shared with neighbouring girders
                        foreach (Part secondaryPart in teklaAssembly.GetSecondaries())
                        {
                            entities.Add(ProcessPart(secondaryPart, struwalkerModel, teklaModel, false));
                        }

                        // Transform the girder body solid into girder local coordinates
                        Matrix4 inverseLocalCS = Matrix4.Identity;
                        // The inverse of the main part's transform takes points from model
                        // coordinates into girder-local coordinates.
                        entities.First().EntityTransform.GetInverse(out inverseLocalCS);
                        // Expects the body's source solid to be a CompressedBrepSolid, extracted
                        // for the parent document's file version.
                        BrepSolid result = (entities.First().Body.SourceSolid as CompressedBrepSolid).
                            ExtractBrepSolid(struwalkerModel.ParentDocument.DocumentFileVersion);

                        for (int i = 1; i < entities.Count; i++)
                        {
                            // Secondary solids are cloned before being transformed, so the
                            // secondary's own entity keeps its original solid.
                            BrepSolid secondaryBrepSolid = (entities[i].Body.SourceSolid as CompressedBrepSolid).ExtractBrepSolid(struwalkerModel.ParentDocument.DocumentFileVersion).Clone();
                            // The secondary's transform takes its local points to model
                            // coordinates, and the girder inverse then takes them into
                            // girder-local coordinates.
                            secondaryBrepSolid.Transform(inverseLocalCS * entities[i].EntityTransform);

                            // The lumps of each secondary are moved into the main solid, giving
                            // one body with several lumps.
                            result.MoveLumps(secondaryBrepSolid);
                        }

                        // Create body
                        Body assemblyBody = new Body(struwalkerModel, result, false);

                        // Create entity
                        Entity assemblyEntity = new Entity(struwalkerModel, assemblyBody, entities.First().EntityTransform, GetClassColour(teklaMainPart.Class));

                        // Attributes for the merged entity are computed from the girder assembly
                        // and the list of its component entities.
                        ApplyPlateGirderAttributes(teklaAssembly, assemblyEntity, entities, teklaModel);

                        assembly.AddEntity(assemblyEntity);
                        struwalkerModel.AddEntity(assemblyEntity);
                       
                    }
                    else
                    {
                        // Not a special assembly case - export parts within normally
                        ProcessPart(teklaAssembly.GetMainPart() as Tekla.Structures.Model.Part, struwalkerModel, teklaModel, true);
                        foreach (Part secondaryPart in teklaAssembly.GetSecondaries())
                        {
                            ProcessPart(secondaryPart, struwalkerModel, teklaModel, true);
                        }
                    }
                }

                // Drawing file output
                if (AttachDrawingsChecked)
                {
                    string assemblyPlotFileName = null;
                    // Assemblies always use the assembly plot file name template.
                    TeklaStructuresSettings.GetAdvancedOption("XS_DRAWING_PLOT_FILE_NAME_A", ref assemblyPlotFileName);

                    #region Choose Properties for Assemblies
                    // The shared template name list is cloned so names added for this assembly do
                    // not accumulate in DrawingTemplateNames.
                    ArrayList templateNames = (ArrayList)DrawingTemplateNames.Clone();
                    Regex PropertiesSort = new Regex("(?<=%*?:).*?(?=%)", RegexOptions.Singleline);
                    MatchCollection matches = PropertiesSort.Matches(assemblyPlotFileName);

                    foreach (Match match in matches)
                    {
                        templateNames.Add(match.Value);
                        templateNames.Add("DRAWING.USERDEFINED." + match.Value);
                    }

                    Hashtable allProperties = new Hashtable();
                    teklaAssembly.GetAllUserProperties(ref allProperties);
                    teklaAssembly.GetStringReportProperties(templateNames, ref allProperties);
                    teklaAssembly.GetIntegerReportProperties(templateNames, ref allProperties);

                    // The resolved name replaces the template before it is cleaned and matched.
                    assemblyPlotFileName = GetDrawingPlotFileName(assemblyPlotFileName, templateNames, allProperties);
                    #endregion

                    bool drawingMissing = true;

                    // Characters that are invalid in paths, and then in file names, are replaced
                    // with underscores; for example, "A/1" becomes "A_1" before matching.
                    if (assemblyPlotFileName.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
                    {
                        foreach(char c in System.IO.Path.GetInvalidPathChars())
                        {
                            assemblyPlotFileName = assemblyPlotFileName.Replace(c, '_');
                        }
                    }

                    if (assemblyPlotFileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                    {
                        foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                        {
                            assemblyPlotFileName = assemblyPlotFileName.Replace(c, '_');
                        }
                    }

                    // Matching is an exact comparison of the cleaned name with each file name
                    // without extension.
                    FileInfo[] SelectedfileInfos = FileInfoList
                        .Where(f => Path.GetFileNameWithoutExtension(f.Name) == assemblyPlotFileName)
                        .ToArray();
                    foreach (FileInfo fileInfo in SelectedfileInfos)
                    {
                        // Each matching file is registered as an assembly drawing and its name is
                        // stored on the assembly.
                        struwalkerModel.DrawingsContainer.GetOrAddDXFFile(fileInfo.FullName, DrawingFile.DrawingType.Assembly);
                        assembly.SetAttribute<string>(DrawingAttributeKey, Path.GetFileName(fileInfo.Name));
                        drawingMissing = false;
                    }

                    if (drawingMissing)
                    {
                        // The cleaned name is recorded as missing when no file matched.
                        mMissingDrawingFiles.Add(assemblyPlotFileName);
                    }
                }
            }

            // Returns the cached or newly built assembly; callers rely on it being non-null to add
            // entities or set the parent.
            return assembly;
        }
        #endregion
    }
}
