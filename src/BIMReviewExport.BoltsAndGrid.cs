/*
 * Turns Tekla model objects into entities and grid data in a StruWalker model: weld contour and
 * finish enums are mapped, each bolt group becomes a bolt solid with optional separate washer and
 * nut entities, and grid planes or whole grids become grid lines and levels. ProcessBoltGroup
 * first runs ProcessPart on every bolted part. Only then does it look up hole extents in
 * mBoltHoleManager and the connected part's entity in mPartMap. mBoltMap, mGridLineLabels and
 * mGridLevelLabels record what has been handled, so a repeated bolt group or grid label adds
 * nothing. BoltSets, when filled, decides which washer and nut stay merged into the bolt entity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Collections;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using AC.Applications.StruWalker.Controls;
using AC.Applications.StruWalker.Controls.Welding;
using AC.Shared.Geometry;
using AC.Shared.Geometry.SolidModel;

using Tekla.Structures.Geometry3d;
using TeklaModel = Tekla.Structures.Model;
using TeklaCatalog = Tekla.Structures.Catalogs;
using Point = Tekla.Structures.Geometry3d.Point;


namespace BIMReview {
    sealed partial class BIMReviewExport {

        /// <summary>
        /// Maps a Tekla weld contour to the StruWalker contour. Tekla's FLUSH becomes
        /// WELD_CONTOUR_FLAT, and any value not listed, like NONE, gives WELD_CONTOUR_NONE.
        /// </summary>
        static Weld.WeldContourEnum ConvertWeldContour(TeklaModel.BaseWeld.WeldContourEnum teklaWeldContour) {
            switch (teklaWeldContour) {
                case TeklaModel.BaseWeld.WeldContourEnum.WELD_CONTOUR_CONCAVE:
                    return Weld.WeldContourEnum.WELD_CONTOUR_CONCAVE;
                case TeklaModel.BaseWeld.WeldContourEnum.WELD_CONTOUR_CONVEX:
                    return Weld.WeldContourEnum.WELD_CONTOUR_CONVEX;
                case TeklaModel.BaseWeld.WeldContourEnum.WELD_CONTOUR_FLUSH:
                    return Weld.WeldContourEnum.WELD_CONTOUR_FLAT;
                case TeklaModel.BaseWeld.WeldContourEnum.WELD_CONTOUR_NONE:
                    return Weld.WeldContourEnum.WELD_CONTOUR_NONE;
                default:
                    return Weld.WeldContourEnum.WELD_CONTOUR_NONE;
            }
        }

        /// <summary>
        /// Maps a Tekla weld finish to the StruWalker finish of the same name. A value not listed
        /// in the switch gives WELD_FINISH_NONE.
        /// </summary>
        static Weld.WeldFinishEnum ConvertWeldFinish(TeklaModel.BaseWeld.WeldFinishEnum teklaWeldFinish) {
            switch (teklaWeldFinish) {
                case TeklaModel.BaseWeld.WeldFinishEnum.WELD_FINISH_CHIP:
                    return Weld.WeldFinishEnum.WELD_FINISH_CHIP;
                case TeklaModel.BaseWeld.WeldFinishEnum.WELD_FINISH_FLUSH:
                    return Weld.WeldFinishEnum.WELD_FINISH_FLUSH;
                case TeklaModel.BaseWeld.WeldFinishEnum.WELD_FINISH_GRIND:
                    return Weld.WeldFinishEnum.WELD_FINISH_GRIND;
                case TeklaModel.BaseWeld.WeldFinishEnum.WELD_FINISH_MACHINE:
                    return Weld.WeldFinishEnum.WELD_FINISH_MACHINE;
                case TeklaModel.BaseWeld.WeldFinishEnum.WELD_FINISH_NONE:
                    return Weld.WeldFinishEnum.WELD_FINISH_NONE;
                case TeklaModel.BaseWeld.WeldFinishEnum.WELD_FINISH_SMOOTH:
                    return Weld.WeldFinishEnum.WELD_FINISH_SMOOTH;
                default:
                    return Weld.WeldFinishEnum.WELD_FINISH_NONE;
            }
        }

        /// <summary>
        /// Builds the geometry for one bolt group. The hole extents of all bolted parts give the
        /// span along the bolt's Z axis. A shaft and head are placed on top of that span, and
        /// washers and nuts are stacked downward from its bottom. The result is one bolt entity
        /// plus, when mSplitBolts is set, one extra entity for each washer or nut slot that is
        /// split off. Attributes and assembly links are then set on each of them.
        /// </summary>
        void ProcessBoltGroup(TeklaModel.BoltGroup teklaBoltGroup, StruWalkerModel struwalkerModel, TeklaModel.Model teklaModel) {
            // Runs only when bolts are not excluded, the group is a real bolt and its GUID is not
            // yet in mBoltMap. A group handled once is skipped on every later call.
            if (!this.mExcludeBolts && teklaBoltGroup != null && teklaBoltGroup.Bolt && !this.mBoltMap.Contains(teklaBoltGroup.Identifier.GUID)) {       
                var boltSolid = new BrepSolid();
                var boltDbl = new Hashtable();
                // LENGTH and DIAMETER are read as doubles and cast straight away below, so both
                // keys have to come back from the report.
                teklaBoltGroup.GetDoubleReportProperties(new ArrayList { "LENGTH", "DIAMETER" }, ref boltDbl);

                var boltStr = new Hashtable();
                teklaBoltGroup.GetStringReportProperties(new ArrayList { "NAME", "WASHER.NAME", "NUT.NAME" }, ref boltStr);

                var boltLength = (double)boltDbl["LENGTH"];
                var boltDiameter = (double)boltDbl["DIAMETER"];
                var boltStandard = boltStr["NAME"] as string;
                // Non-breaking spaces in the standard name become plain spaces. The name then goes
                // to the bolt-type, head, washer and nut lookups in that form.
                boltStandard = boltStandard.ToString(CultureInfo.InvariantCulture);
                boltStandard = boltStandard.Replace('\u00A0', ' ');

                var washerName = boltStr["WASHER.NAME"] as string;
                var nutName = boltStr["NUT.NAME"] as string;
                var teklaBoltCs = teklaBoltGroup.GetCoordinateSystem();
                // boltCs, the converted system, places the generated solids. teklaBoltCs and its Z
                // axis stay in Tekla coordinates so that hole points can be projected onto the
                // bolt axis.
                var boltCs = this.ConvertCoordinateSystem(teklaBoltCs);
                var vecZ = teklaBoltCs.AxisZ();
                var teklaBoltParts = new List<TeklaModel.Part>();
                // Collects PartToBeBolted, PartToBoltTo and the non-null OtherPartsToBolt.
                // PartToBoltTo and the other parts are each checked for null before they are
                // added.
                teklaBoltParts.Add(teklaBoltGroup.PartToBeBolted);

                if (teklaBoltGroup.PartToBoltTo != null) {
                    teklaBoltParts.Add(teklaBoltGroup.PartToBoltTo);
                }
                foreach (TeklaModel.Part part in teklaBoltGroup.OtherPartsToBolt) {
                    if (part != null) {
                        teklaBoltParts.Add(part);
                    }
                }

                // Every bolted part gives its holes to the bolt's extent; ProcessPart returns a
                // part already in mPartMap as it is. PartComparer removes repeats, so each part
                // is processed once here.
                teklaBoltParts = teklaBoltParts.Distinct(new PartComparer()).ToList();
                // Sentinels for the span along the bolt axis. If no hole is found they keep these
                // values, and the check further down treats that as no extent.
                var boltMin = double.MaxValue;
                var boltMax = double.MinValue;

                foreach (var part in teklaBoltParts) {
                    if (part != null) {
                        // ProcessPart runs before the hole lookup. This also puts each bolted part
                        // into mPartMap, where PartToBoltTo is looked up later.
                        var entity = this.ProcessPart(part, struwalkerModel, teklaModel, false);
                        // Holes are keyed by both the part GUID and the bolt group GUID, so only
                        // this group's holes in this part count.
                        var holes = this.mBoltHoleManager.GetHoleCollection(part.Identifier.GUID, teklaBoltGroup.Identifier.GUID);

                        if (holes != null) {
                            foreach (BoltHole hole in holes) {
                                // Projects each hole's start and end onto the bolt's Z axis,
                                // measured from the bolt origin. boltMax keeps the highest start
                                // and boltMin the lowest end. Example: one plate with holes from
                                // 20 to 0 and another from 0 to -10 give boltMax 20 and boltMin
                                // -10.
                                var z1 = vecZ.Dot((hole.StartPoint - teklaBoltCs.Origin).ToVector());
                                var z2 = vecZ.Dot((hole.EndPoint - teklaBoltCs.Origin).ToVector());
                                boltMin = Math.Min(boltMin, z2);
                                boltMax = Math.Max(boltMax, z1);
                            }
                        }
                    }
                }

                // BoltXOX is only the starting value. The guard above already requires Bolt, so
                // the type here comes from GetBoltType for the normalised standard name.
                var itemType = ScrewItemType.BoltXOX;
                if (teklaBoltGroup.Bolt) {
                    itemType = mBoltHoleManager.GetBoltType(boltStandard);
                }
                // Geometry is built only when at least one hole moved the sentinels, or when the
                // bolt is a stud, which needs no hole span. Otherwise no entity is created, but
                // the group is still added to mBoltMap at the end.
                if ((boltMin < double.MaxValue && boltMax > double.MinValue) || itemType == ScrewItemType.Stud) {
                    var washerThickness = 0.0;
                    var washerOuterDiameter = 0.0;
                    var washerInnerDiameter = 0.0;
                    var boltXOXHeadThickness = 0.0;
                    var boltXOXHeadSize = 0.0;
                    var boltCSKHeadSize = 0.0;
                    var nutThickness = 0.0;
                    var nutCorner2CornerSize = 0.0;
                    var nutCorner2SideSize = 0.0;

                    // Each head style fills different variables. XOX and Stud set thickness and
                    // size, and CSK sets only a head size. Any dimension left unset stays 0.0.
                    if (itemType == ScrewItemType.BoltXOX || itemType == ScrewItemType.Stud) {
                        this.mBoltHoleManager.GetXOXBoltHeadParameters(boltStandard, boltDiameter, out boltXOXHeadThickness, out boltXOXHeadSize);
                    } else if (itemType == ScrewItemType.BoltCSK) {
                        this.mBoltHoleManager.GetCSKBoltHeadParameters(boltStandard, boltDiameter, out boltCSKHeadSize);
                    } else if (itemType == ScrewItemType.BoltCup) {
                        // A cup head puts its thickness into boltXOXHeadThickness and its size
                        // into boltCSKHeadSize. CreateCupHead below reads the same two variables.
                        this.mBoltHoleManager.GetCupHeadParameters(boltStandard, boltDiameter, out boltXOXHeadThickness, out boltCSKHeadSize);
                    }
                    // Washer and nut dimensions are read only if at least one slot is enabled.
                    // Otherwise they stay zero, and the stacking offsets below add nothing.
                    if (teklaBoltGroup.Washer1 || teklaBoltGroup.Washer2 || teklaBoltGroup.Washer3) {
                        this.mBoltHoleManager.GetWasherParameters(washerName, boltDiameter, out washerThickness, out washerOuterDiameter, out washerInnerDiameter);
                    }
                    if (teklaBoltGroup.Nut1 || teklaBoltGroup.Nut2) {
                        this.mBoltHoleManager.GetNutParameters(nutName, boltDiameter, out nutThickness, out nutCorner2CornerSize, out nutCorner2SideSize);
                    }

                    // partToBoltToEntity stays null when PartToBoltTo is null or has no entry in
                    // mPartMap. In that case no entity gets an assembly or a mark.
                    Entity partToBoltToEntity = null;

                    if (teklaBoltGroup.PartToBoltTo != null) {
                        this.mPartMap.TryGetValue(teklaBoltGroup.PartToBoltTo.Identifier.GUID, out partToBoltToEntity);
                    }
                    bool isBoltSetMatch = false;
                    string boltSetMatchingKey = string.Empty;
                    int setWasher = 0;
                    int setNut = 0;

                    // With no bolt sets defined, or when the set properties can't be read,
                    // isBoltSetMatch stays false and setWasher and setNut stay 0. In that case,
                    // with splitting on, every washer and nut is split off.
                    if (BIMReviewExport.BoltSets.Count > 0) {
                        var boltSetHashtable = new Hashtable();
                        bool isBoltGroupBoltSet = teklaBoltGroup.GetStringReportProperties(TeklaAttributes.BoltSetStringReportProperties, ref boltSetHashtable);
                        if (isBoltGroupBoltSet == true) {
                            foreach (var boltSet in BIMReviewExport.BoltSets) {
                                bool isBoltMatch = false;
                                bool isWasherMatch = false;
                                bool isNutMatch = false;
                                int washerSlot = 0;
                                int nutSlot = 0;

                                // Item1 of a set is compared with the group's bolt standard. A set
                                // with another standard is skipped before any washer or nut check.
                                if (boltSetHashtable[TeklaAttributes.BoltStandardReportKey].ToString() == boltSet.Value.Item1) {
                                    isBoltMatch = true;
                                } else {
                                    continue;
                                }
                                // Washer slots are tried in the order 1, 2, 3, and only enabled
                                // slots count. The first slot that agrees is recorded in
                                // washerSlot. Nuts are tried the same way, 1 then 2.
                                if (boltSetHashtable[TeklaAttributes.WasherTypeReportKey].ToString() == boltSet.Value.Item2 && teklaBoltGroup.Washer1) {
                                    washerSlot = 1;
                                    isWasherMatch = true;
                                } else if (boltSetHashtable[TeklaAttributes.WasherTwoTypeReportKey].ToString() == boltSet.Value.Item2 && teklaBoltGroup.Washer2) {
                                    washerSlot = 2;
                                    isWasherMatch = true;
                                } else if (boltSetHashtable[TeklaAttributes.WasherThreeTypeReportKey].ToString() == boltSet.Value.Item2 && teklaBoltGroup.Washer3) {
                                    washerSlot = 3;
                                    isWasherMatch = true;
                                }
                                if (boltSetHashtable[TeklaAttributes.NutTypeReportKey].ToString() == boltSet.Value.Item3 && teklaBoltGroup.Nut1) {
                                    nutSlot = 1;
                                    isNutMatch = true;
                                } else if (boltSetHashtable[TeklaAttributes.NutTwoTypeReportKey].ToString() == boltSet.Value.Item3 && teklaBoltGroup.Nut2) {
                                    nutSlot = 2;
                                    isNutMatch = true;
                                }
                                // A set matches only when its standard and one enabled nut type
                                // agree with it. If an enabled washer's type agrees with the set's
                                // washer name, that name must not be blank. If no washer agrees,
                                // the set can still match. When several sets match, the key and
                                // slots of the last one are kept.
                                if (isBoltMatch && isNutMatch && (!isWasherMatch || (isWasherMatch && !string.IsNullOrWhiteSpace(boltSet.Value.Item2)))) {
                                    isBoltSetMatch = true;
                                    boltSetMatchingKey = boltSet.Key;
                                    setWasher = washerSlot;
                                    setNut = nutSlot;
                                }
                            }
                        }
                    }

                    // Each solid collects one slot's washer or nut from all bolt positions. Each
                    // one is created only when at least one of its pieces is split off, so a null
                    // solid means no separate entity for that slot.
                    BrepSolid boltWasher1Parts = null, boltWasher2Parts = null, boltWasher3Parts = null, boltNut1Parts = null, boltNut2Parts = null;
                    // Every bolt position is built on the same axis. Only the origin moves to the
                    // position, and the offsets along Z come from the span and thicknesses
                    // computed above.
                    foreach (Point pos in teklaBoltGroup.BoltPositions) {
                        var startPos = ConvertPosition(pos);
                        // The head side starts at boltMax when holes were found and the bolt isn't
                        // a stud. Otherwise it starts at boltLength plus the head thickness above
                        // the position. Example: boltMax 20 puts the first washer's origin 20
                        // units up the bolt axis.
                        var tempPos = startPos + ((boltMax > double.MinValue && itemType != ScrewItemType.Stud) ? boltMax : boltLength + boltXOXHeadThickness) * boltCs.AxisZ;
                        var tempCs = new AC.Shared.Geometry.CoordinateSystem(boltCs);
                        tempCs.Origin = tempPos;

                        if (teklaBoltGroup.Washer1) {
                            var tempWasherBrep = this.mBoltLogic.CreateWasher(tempCs, washerThickness, washerOuterDiameter, washerInnerDiameter);
                            // A washer goes to its own solid only when splitting is on and this
                            // slot isn't the one matched by the bolt set. A matched slot, or any
                            // slot with splitting off, is merged into boltSolid.
                            if (tempWasherBrep != null && this.mSplitBolts && (!isBoltSetMatch || (isBoltSetMatch && setWasher != 1))) {
                                if (boltWasher1Parts == null) {
                                    boltWasher1Parts = new BrepSolid();
                                }
                                boltWasher1Parts.MoveLumps(tempWasherBrep);
                            } else if (tempWasherBrep != null) {
                                boltSolid.MoveLumps(tempWasherBrep);
                            }
                            // After washer 1 the origin moves up by the washer's thickness. The
                            // shaft and head are then placed from that raised origin.
                            tempCs.Origin += washerThickness * boltCs.AxisZ;
                        }

                        // XOX, Cup and Stud bolts get a separate shaft and head, and CSK gets one
                        // combined solid. Any other type returned by GetBoltType gets no shaft or
                        // head.
                        if (itemType == ScrewItemType.BoltXOX || itemType == ScrewItemType.BoltCup || itemType == ScrewItemType.Stud) {
                            var tempShaftBrep = this.mBoltLogic.CreateBoltShaft(tempCs, boltDiameter, boltLength);
                            if (tempShaftBrep != null) boltSolid.MoveLumps(tempShaftBrep);

                            if (itemType == ScrewItemType.BoltXOX || itemType == ScrewItemType.Stud) {
                                var tempXOXHeadBrep = this.mBoltLogic.CreateHexNut(tempCs, boltXOXHeadThickness, boltXOXHeadSize);
                                if (tempXOXHeadBrep != null) boltSolid.MoveLumps(tempXOXHeadBrep);
                            } else {
                                var tempCupHeadBrep = this.mBoltLogic.CreateCupHead(tempCs, boltXOXHeadThickness, boltCSKHeadSize);
                                if (tempCupHeadBrep != null) boltSolid.MoveLumps(tempCupHeadBrep);
                            }
                        } else if (itemType == ScrewItemType.BoltCSK) {
                            var tempCSKBoltBrep = this.mBoltLogic.CreateCSKBolt(tempCs, boltDiameter, boltCSKHeadSize, boltLength);
                            if (tempCSKBoltBrep != null) boltSolid.MoveLumps(tempCSKBoltBrep);
                        }

                        // The origin is reset to the bottom of the hole span so the lower washers
                        // and nuts can be stacked from there.
                        tempCs.Origin = startPos + boltMin * boltCs.AxisZ;

                        // Studs end here with no lower washers or nuts. The reset origin is not
                        // used, even when boltMin is still double.MaxValue because no hole was
                        // found.
                        if (itemType == ScrewItemType.Stud) {
                            continue;
                        }

                        // Each lower piece first moves down by its own thickness and is then
                        // created, so it ends up below the one before it. Example: boltMin -10,
                        // washer 4 and nut 8 put washer 2 at -14, washer 3 at -18, nut 1 at -26
                        // and nut 2 at -34.
                        if (teklaBoltGroup.Washer2) {
                            tempCs.Origin -= washerThickness * boltCs.AxisZ;
                            var tempWasherBrep = this.mBoltLogic.CreateWasher(tempCs, washerThickness, washerOuterDiameter, washerInnerDiameter);
                            if (tempWasherBrep != null && this.mSplitBolts && (!isBoltSetMatch || (isBoltSetMatch && setWasher != 2))) {
                                if (boltWasher2Parts == null) {
                                    boltWasher2Parts = new BrepSolid();
                                }
                                boltWasher2Parts.MoveLumps(tempWasherBrep);
                            } else if (tempWasherBrep != null) {
                                boltSolid.MoveLumps(tempWasherBrep);
                            }
                        }

                        if (teklaBoltGroup.Washer3) {
                            tempCs.Origin -= washerThickness * boltCs.AxisZ;
                            var tempWasherBrep = this.mBoltLogic.CreateWasher(tempCs, washerThickness, washerOuterDiameter, washerInnerDiameter);
                            if (tempWasherBrep != null && this.mSplitBolts && (!isBoltSetMatch || (isBoltSetMatch && setWasher != 3))) {
                                if (boltWasher3Parts == null) {
                                    boltWasher3Parts = new BrepSolid();
                                }
                                boltWasher3Parts.MoveLumps(tempWasherBrep);
                            } else if (tempWasherBrep != null) {
                                boltSolid.MoveLumps(tempWasherBrep);
                            }
                        }

                        // The nut is made with CreateHexNut using the corner-to-corner size.
                        // nutCorner2SideSize is read but not passed on here.
                        if (teklaBoltGroup.Nut1) {
                            tempCs.Origin -= nutThickness * boltCs.AxisZ;
                            var tempNutBrep = this.mBoltLogic.CreateHexNut(tempCs, nutThickness, nutCorner2CornerSize);
                            if (tempNutBrep != null && this.mSplitBolts && (!isBoltSetMatch || (isBoltSetMatch && setNut != 1))) {
                                if (boltNut1Parts == null) {
                                    boltNut1Parts = new BrepSolid();
                                }
                                boltNut1Parts.MoveLumps(tempNutBrep);
                            } else if (tempNutBrep != null) {
                                boltSolid.MoveLumps(tempNutBrep);
                            }

                        }

                        if (teklaBoltGroup.Nut2) {
                            tempCs.Origin -= nutThickness * boltCs.AxisZ;
                            var tempNutBrep = this.mBoltLogic.CreateHexNut(tempCs, nutThickness, nutCorner2CornerSize);
                            if (tempNutBrep != null && this.mSplitBolts && (!isBoltSetMatch || (isBoltSetMatch && setNut != 2))) {
                                if (boltNut2Parts == null) {
                                    boltNut2Parts = new BrepSolid();
                                }
                                boltNut2Parts.MoveLumps(tempNutBrep);
                            } else if (tempNutBrep != null) {
                                boltSolid.MoveLumps(tempNutBrep);
                            }


                        }
                    }

                    // The bolt entity holds the shaft, the head and every washer or nut that was
                    // not split off. Its geometry is already in model coordinates, so it uses the
                    // identity matrix.
                    var boltBody = new Body(struwalkerModel, boltSolid, false);
                    var boltEntity = new Entity(struwalkerModel, boltBody, Matrix4.Identity, Color.Blue);

                    // For a matched set, the matched washer and nut slots' attributes go onto the
                    // bolt entity itself, since those pieces stayed merged into it. All washer
                    // slots share WasherDoubleReportProperties.
                    if (isBoltSetMatch) {
                        switch (setWasher) {
                            case 1:
                                this.ApplyWasherAttributes(teklaBoltGroup, boltEntity, TeklaAttributes.WasherStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);
                                break;
                            case 2:
                                this.ApplyWasherAttributes(teklaBoltGroup, boltEntity, TeklaAttributes.WasherTwoStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);
                                break;
                            case 3:
                                this.ApplyWasherAttributes(teklaBoltGroup, boltEntity, TeklaAttributes.WasherThreeStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);
                                break;
                        }
                        switch (setNut) {
                            case 1:
                                this.ApplyNutAttributes(teklaBoltGroup, boltEntity, TeklaAttributes.NutStringReportProperties, TeklaAttributes.NutDoubleReportProperties);
                                break;
                            case 2:
                                this.ApplyNutAttributes(teklaBoltGroup, boltEntity, TeklaAttributes.NutTwoStringReportProperties, TeklaAttributes.NutDoubleReportProperties);
                                break;
                        }
                        // The set key gets the same non-breaking-space cleanup as the bolt
                        // standard before it is stored under BoltSetKey.
                        boltSetMatchingKey = boltSetMatchingKey.ToString(CultureInfo.InvariantCulture);
                        boltSetMatchingKey = boltSetMatchingKey.Replace('\u00A0', ' ');
                        boltEntity.SetAttribute(BIMReviewExport.BoltSetKey, boltSetMatchingKey);
                    }


                    // User attributes and report properties are applied only when some are
                    // configured. Each split-off entity below repeats this for itself.
                    if (this.mUserAttributeLogic.UserAttributes.Count > 0) {
                        this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, boltEntity, struwalkerModel);
                    }

                    if (this.mUserAttributeLogic.ReportProperties.Count > 0) {
                        this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, boltEntity, struwalkerModel);
                    }

                    // The bolt entity is the only one passed true and the set-match flag here.
                    // Split washers and nuts pass false for both.
                    this.ApplyAttributes(teklaBoltGroup, boltEntity, partToBoltToEntity != null ? partToBoltToEntity.ParentAssembly : null, true, isBoltSetMatch);

                    // When the connected part has an assembly, the assembly's mark is copied to
                    // the bolt as its assembly number and the bolt joins that assembly. Without
                    // one, the bolt is only added to the model.
                    if (partToBoltToEntity != null && partToBoltToEntity.ParentAssembly != null) {
                        object assemblyMark;
                        if (partToBoltToEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out assemblyMark)) {
                            boltEntity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, assemblyMark);
                        }
                        partToBoltToEntity.ParentAssembly.AddEntity(boltEntity);
                    }
                    // The bolt entity is added before any split washer or nut. Each of those then
                    // names it as ParentEntity.
                    struwalkerModel.AddEntity(boltEntity);


                    // Washer slot 1's split pieces from all positions become a single entity. It
                    // gets the general attributes and washer 1's report properties, and joins the
                    // same assembly as the bolt.
                    if (boltWasher1Parts != null) {
                        var washerBody = new Body(struwalkerModel, boltWasher1Parts, false);
                        var washerEntity = new Entity(struwalkerModel, washerBody, Matrix4.Identity, Color.Blue);

                        if (this.mUserAttributeLogic.UserAttributes.Count > 0) {
                            this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, washerEntity, struwalkerModel);
                        }

                        if (this.mUserAttributeLogic.ReportProperties.Count > 0) {
                            this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, washerEntity, struwalkerModel);
                        }

                        // false, false here tells this entity apart from the bolt entity in
                        // ApplyAttributes. Slot-specific washer data comes from the next call.
                        this.ApplyAttributes(teklaBoltGroup, washerEntity, partToBoltToEntity != null ? partToBoltToEntity.ParentAssembly : null, false, false);
                        this.ApplyWasherAttributes(teklaBoltGroup, washerEntity, TeklaAttributes.WasherStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);

                        if (partToBoltToEntity != null && partToBoltToEntity.ParentAssembly != null) {
                            object assemblyMark;
                            if (partToBoltToEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out assemblyMark)) {
                                washerEntity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, assemblyMark);
                            }
                            partToBoltToEntity.ParentAssembly.AddEntity(washerEntity);
                        }
                        // Linking to the bolt entity keeps the split piece tied to the bolt it
                        // came from.
                        washerEntity.ParentEntity = boltEntity;
                        struwalkerModel.AddEntity(washerEntity);
                    }


                    // Washer slot 2 follows the slot 1 steps but reads the WasherTwo string
                    // properties.
                    if (boltWasher2Parts != null) {
                        var washerBody = new Body(struwalkerModel, boltWasher2Parts, false);
                        var washerEntity = new Entity(struwalkerModel, washerBody, Matrix4.Identity, Color.Blue);

                        if (this.mUserAttributeLogic.UserAttributes.Count > 0) {
                            this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, washerEntity, struwalkerModel);
                        }

                        if (this.mUserAttributeLogic.ReportProperties.Count > 0) {
                            this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, washerEntity, struwalkerModel);
                        }

                        this.ApplyAttributes(teklaBoltGroup, washerEntity, partToBoltToEntity != null ? partToBoltToEntity.ParentAssembly : null, false, false);
                        this.ApplyWasherAttributes(teklaBoltGroup, washerEntity, TeklaAttributes.WasherTwoStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);

                        if (partToBoltToEntity != null && partToBoltToEntity.ParentAssembly != null) {
                            object assemblyMark;
                            if (partToBoltToEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out assemblyMark)) {
                                washerEntity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, assemblyMark);
                            }
                            partToBoltToEntity.ParentAssembly.AddEntity(washerEntity);
                        }
                        washerEntity.ParentEntity = boltEntity;
                        struwalkerModel.AddEntity(washerEntity);
                    }


                    // Washer slot 3 follows the slot 1 steps but reads the WasherThree string
                    // properties.
                    if (boltWasher3Parts != null) {
                        var washerBody = new Body(struwalkerModel, boltWasher3Parts, false);
                        var washerEntity = new Entity(struwalkerModel, washerBody, Matrix4.Identity, Color.Blue);

                        if (this.mUserAttributeLogic.UserAttributes.Count > 0) {
                            this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, washerEntity, struwalkerModel);
                        }

                        if (this.mUserAttributeLogic.ReportProperties.Count > 0) {
                            this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, washerEntity, struwalkerModel);
                        }

                        this.ApplyAttributes(teklaBoltGroup, washerEntity, partToBoltToEntity != null ? partToBoltToEntity.ParentAssembly : null, false, false);
                        this.ApplyWasherAttributes(teklaBoltGroup, washerEntity, TeklaAttributes.WasherThreeStringReportProperties, TeklaAttributes.WasherDoubleReportProperties);

                        if (partToBoltToEntity != null && partToBoltToEntity.ParentAssembly != null) {
                            object assemblyMark;
                            if (partToBoltToEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out assemblyMark)) {
                                washerEntity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, assemblyMark);
                            }
                            partToBoltToEntity.ParentAssembly.AddEntity(washerEntity);
                        }
                        washerEntity.ParentEntity = boltEntity;
                        struwalkerModel.AddEntity(washerEntity);
                    }


                    // Nut slot 1's split pieces become one entity that carries nut 1's report
                    // properties. Its setup otherwise matches the washer entities.
                    if (boltNut1Parts != null) {
                        var nutBody = new Body(struwalkerModel, boltNut1Parts, false);
                        var nutEntity = new Entity(struwalkerModel, nutBody, Matrix4.Identity, Color.Blue);

                        if (this.mUserAttributeLogic.UserAttributes.Count > 0) {
                            this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, nutEntity, struwalkerModel);
                        }

                        if (this.mUserAttributeLogic.ReportProperties.Count > 0) {
                            this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, nutEntity, struwalkerModel);
                        }

                        this.ApplyAttributes(teklaBoltGroup, nutEntity, partToBoltToEntity != null ? partToBoltToEntity.ParentAssembly : null, false, false);
                        this.ApplyNutAttributes(teklaBoltGroup, nutEntity, TeklaAttributes.NutStringReportProperties, TeklaAttributes.NutDoubleReportProperties);

                        if (partToBoltToEntity != null && partToBoltToEntity.ParentAssembly != null) {
                            object assemblyMark;
                            if (partToBoltToEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out assemblyMark)) {
                                nutEntity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, assemblyMark);
                            }
                            partToBoltToEntity.ParentAssembly.AddEntity(nutEntity);
                        }
                        nutEntity.ParentEntity = boltEntity;
                        struwalkerModel.AddEntity(nutEntity);
                    }


                    // Nut slot 2 follows the slot 1 steps but reads the NutTwo string properties.
                    if (boltNut2Parts != null) {
                        var nutBody = new Body(struwalkerModel, boltNut2Parts, false);
                        var nutEntity = new Entity(struwalkerModel, nutBody, Matrix4.Identity, Color.Blue);

                        if (this.mUserAttributeLogic.UserAttributes.Count > 0) {
                            this.mUserAttributeLogic.ApplyUserAttributes(teklaBoltGroup, nutEntity, struwalkerModel);
                        }

                        if (this.mUserAttributeLogic.ReportProperties.Count > 0) {
                            this.mUserAttributeLogic.ApplyReportProperties(teklaBoltGroup, nutEntity, struwalkerModel);
                        }

                        this.ApplyAttributes(teklaBoltGroup, nutEntity, partToBoltToEntity != null ? partToBoltToEntity.ParentAssembly : null, false, false);
                        this.ApplyNutAttributes(teklaBoltGroup, nutEntity, TeklaAttributes.NutTwoStringReportProperties, TeklaAttributes.NutDoubleReportProperties);

                        if (partToBoltToEntity != null && partToBoltToEntity.ParentAssembly != null) {
                            object assemblyMark;
                            if (partToBoltToEntity.ParentAssembly.GetAttribute(BIMReviewExport.MarkAttributeKey, out assemblyMark)) {
                                nutEntity.SetAttribute(BIMReviewExport.AssemblyNumberAttributeKey, assemblyMark);
                            }
                            partToBoltToEntity.ParentAssembly.AddEntity(nutEntity);
                        }
                        nutEntity.ParentEntity = boltEntity;
                        struwalkerModel.AddEntity(nutEntity);
                    }


                }

                // The GUID is recorded even when no geometry was built, for example with no holes
                // found. This keeps a group from being processed again.
                this.mBoltMap.Add(teklaBoltGroup.Identifier.GUID);
            }
        }

        /// <summary>
        /// Adds a single grid plane as either a vertical grid line or a named level. The label
        /// lists make sure each label is handled once across calls.
        /// </summary>
        void ProcessGridPlane(TeklaModel.GridPlane teklaGridPlane, AC.Applications.StruWalker.Controls.StruWalkerModel struwalkerModel) {
            try {
                if (teklaGridPlane == null) {
                    return;
                }

                var startPos = this.ConvertPosition(teklaGridPlane.Plane.Origin);
                var vectorX = this.ConvertDirection(teklaGridPlane.Plane.AxisX);
                var vectorY = this.ConvertDirection(teklaGridPlane.Plane.AxisY);

                // The value from the two plane axes and Vector3.ZAxis picks the branch. A
                // magnitude under 0.1 makes a grid line, and anything else makes a level.
                if (Math.Abs((vectorX * vectorY) % Vector3.ZAxis) < 0.1) {
                    // The line branch doesn't check for a blank label, so a blank label is stored
                    // and blocks later blank-labelled lines.
                    if (!this.mGridLineLabels.Contains(teklaGridPlane.Label)) {
                        var lineStart = startPos - teklaGridPlane.ExtensionLeft * vectorX;
                        // The end point is the plane origin plus AxisX in Tekla coordinates,
                        // converted and then pushed out by ExtensionRight. The start is the origin
                        // pushed back by ExtensionLeft.
                        var lineEnd = this.ConvertPosition(teklaGridPlane.Plane.Origin + teklaGridPlane.Plane.AxisX) + teklaGridPlane.ExtensionRight * vectorX;
                        var gridLine = new GridLine(teklaGridPlane.Label, lineStart, lineEnd);

                        // A line is added only if the model has a grid with a line list and no
                        // matching line yet.
                        if (struwalkerModel.Grid != null && struwalkerModel.Grid.Lines != null && !struwalkerModel.Grid.Lines.Contains(gridLine)) {
                            struwalkerModel.Grid.Lines.Add(gridLine);
                        }
                        // The label is recorded even when the model had no grid to add to. Later
                        // planes with the same label are then skipped.
                        this.mGridLineLabels.Add(teklaGridPlane.Label);
                    }
                } else if (!string.IsNullOrWhiteSpace(teklaGridPlane.Label)) {
                    // A level needs a non-blank label. It is stored once, under that label, in
                    // both mGridLevelLabels and GridLevels.
                    if (!this.mGridLevelLabels.Contains(teklaGridPlane.Label)) {
                        if (struwalkerModel.Grid != null && struwalkerModel.Grid.GridLevels != null && !struwalkerModel.Grid.GridLevels.ContainsKey(teklaGridPlane.Label)) {
                            // The level height is the Z of the converted plane origin.
                            struwalkerModel.Grid.GridLevels.Add(teklaGridPlane.Label, startPos.Z);
                        }
                        this.mGridLevelLabels.Add(teklaGridPlane.Label);
                    }
                }
            } catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Builds a full grid from the space-separated coordinate and label strings of a Tekla
        /// grid. It does this only when the model has no grid or its grid holds no lines.
        /// </summary>
        void ProcessGrid(TeklaModel.Grid teklaModelGrid, AC.Applications.StruWalker.Controls.StruWalkerModel struwalkerModel) {
            if (teklaModelGrid == null) return;

            // Each axis string is split on spaces, dropping empty pieces. ProcessGridCoordinates
            // turns the pieces into the values used below, with First and Last giving the outer
            // lines.
            var gridValuesX = this.ProcessGridCoordinates(teklaModelGrid.CoordinateX.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            var gridValuesY = this.ProcessGridCoordinates(teklaModelGrid.CoordinateY.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            var gridValuesZ = this.ProcessGridCoordinates(teklaModelGrid.CoordinateZ.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            // Labels are split the same way. The i-th label names the i-th coordinate value.
            var gridValuesXName = new List<string>(teklaModelGrid.LabelX.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            var gridValuesYName = new List<string>(teklaModelGrid.LabelY.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            var gridValuesZName = new List<string>(teklaModelGrid.LabelZ.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));

            Grid grid = null;
            // A grid that already holds lines, for instance from ProcessGridPlane, is left as it
            // is. An existing grid with no lines is replaced.
            if (struwalkerModel.Grid != null) {
                if (struwalkerModel.Grid.Lines.Count > 0) {
                    return;
                }
            }

            grid = new Grid();
            // The lines run past the outermost coordinates by the left and right extensions of the
            // other axis. X lines span minY to maxY, and Y lines span minX to maxX.
            var minY = gridValuesY.First() - teklaModelGrid.ExtensionLeftY;
            var maxY = gridValuesY.Last() + teklaModelGrid.ExtensionRightY;
            var minX = gridValuesX.First() - teklaModelGrid.ExtensionLeftX;
            var maxX = gridValuesX.Last() + teklaModelGrid.ExtensionRightX;
            // Each X value gives a line parallel to Y at height 0. If three X values come back but
            // LabelX has two labels, only the first two get lines.
            for (int i = 0; i < gridValuesX.Count; i++) {
                if (i < gridValuesXName.Count) {
                    grid.AddGridLine(gridValuesXName[i], new Vector3(gridValuesX[i], minY, 0.0), new Vector3(gridValuesX[i], maxY, 0.0));
                }
            }
            // Each Y value gives a line parallel to X at height 0. As with X, values with no label
            // are dropped.
            for (int i = 0; i < gridValuesY.Count; i++) {
                if (i < gridValuesYName.Count) {
                    grid.AddGridLine(gridValuesYName[i], new Vector3(minX, gridValuesY[i], 0.0), new Vector3(maxX, gridValuesY[i], 0.0));
                }
            }
            // Z values become named levels, not lines, again only up to the number of Z labels.
            for (int i = 0; i < gridValuesZ.Count; i++) {
                if (i < gridValuesZName.Count) {
                    grid.GridLevels.Add(gridValuesZName[i], gridValuesZ[i]);
                }
            }
            // The new grid replaces any empty grid the model had.
            struwalkerModel.Grid = grid;
        }
    }
}
