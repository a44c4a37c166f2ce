/*
 * Copies Tekla reinforcement and bolt-group data onto StruWalker entities, and works out the hole
 * area and volume that bolts cut from a part. Each Tekla object is asked once for a batch of
 * string, double and, where used, integer report properties, and every value is then written only
 * if the batch succeeded and the key came back, so missing data leaves an attribute unset rather
 * than zero. Rebar marks are also collected into the shared PositionEntityMap. The nut and washer
 * methods rewrite material and name text through NutMaterialMap or WasherMaterialMap.
 * CalculateHoleAreaVolumes multiplies per-hole results by a hole count chosen from the part's
 * profile type, and restores the work plane that was current on entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using AC.Applications.StruWalker.Controls;
using AC.Shared.Geometry;
using AC.Shared.StruCad;
using AC.Shared.Utility;

using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Plugins;

namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
        /// <summary>
        /// Fills a StruWalker entity from a Tekla rebar. Each report call returns a success flag,
        /// and every later read tests both that flag and the key, so a property Tekla could not
        /// report is simply not written. Lot data comes from the rebar's own reports when
        /// struwalkerAssembly is null, and from the assembly's attributes otherwise.
        /// </summary>
        private void ApplyAttributes(Reinforcement teklaReinforcement, Entity struwalkerEntity,
                                                     AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly)
        {
            Hashtable stringResults = new Hashtable();
            Hashtable doubleResults = new Hashtable();
            Hashtable integerResults = new Hashtable();
            // Strings come from the rebar property list, while doubles and integers use the part
            // property lists; the keys read below must be in those lists or their attributes are
            // never set.
            bool stringReportResult = teklaReinforcement.GetStringReportProperties(TeklaAttributes.RebarStringReportProperties,
                ref stringResults);
            bool doubleReportResult = teklaReinforcement.GetDoubleReportProperties(TeklaAttributes.PartDoubleReportProperties,
                ref doubleResults);
            bool integerReportResult = teklaReinforcement.GetIntegerReportProperties(TeklaAttributes.PartIntegerReportProperties,
                ref integerResults);
            // The GUID text is stored both as the unique-identifier attribute and as the entity's
            // instance ID, so the two always match for rebar.
            struwalkerEntity.SetAttribute<string>(UniqueIdentifierAttributeKey, teklaReinforcement.Identifier.GUID.ToString());
            struwalkerEntity.SetAttribute<int>(IdentifierAttributeKey, teklaReinforcement.Identifier.ID);
            struwalkerEntity.SetInstanceID(teklaReinforcement.Identifier.GUID.ToString());

            // The reported position, passed through RemoveOutOfDateMarkSuffix, becomes the rebar
            // number, the mark and the PositionEntityMap key; the same cleaned value is computed
            // for each use, so all three agree.
            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.RebarPositionReportKey)) {
                struwalkerEntity.SetAttribute<string>(RebarNumberAttributeKey, RemoveOutOfDateMarkSuffix(stringResults[TeklaAttributes.RebarPositionReportKey].ToString()));
                struwalkerEntity.SetAttribute<string>(MarkAttributeKey, RemoveOutOfDateMarkSuffix(stringResults[TeklaAttributes.RebarPositionReportKey].ToString()));

                // The first entity with a given cleaned mark creates the list and later ones
                // append to it; nothing here clears the map, so it collects entities across calls
                // and every bar sharing a position can be found under one key.
                if (PositionEntityMap.ContainsKey(RemoveOutOfDateMarkSuffix(stringResults[TeklaAttributes.RebarPositionReportKey].ToString()))) {
                    PositionEntityMap[RemoveOutOfDateMarkSuffix(stringResults[TeklaAttributes.RebarPositionReportKey].ToString())].Add(struwalkerEntity);
                } else {
                    PositionEntityMap.Add(RemoveOutOfDateMarkSuffix(stringResults[TeklaAttributes.RebarPositionReportKey].ToString()),
                        new List<AC.Applications.StruWalker.Controls.Entity>() { struwalkerEntity });
                }
            }
            // prelimMark stays null and the attribute is left alone unless GetUserProperty reports
            // success.
            string prelimMark = null;
            if (teklaReinforcement.GetUserProperty(TeklaAttributes.PrelimMarkUserPropertyKey, ref prelimMark)) {
                struwalkerEntity.SetAttribute<string>(PreliminaryMarkAttributeKey, prelimMark);
            }
            // Name, class and grade are read straight from the rebar object, not from the report
            // batch, so they are written on every call.
            struwalkerEntity.SetAttribute<string>(NameAttributeKey, teklaReinforcement.Name);
            struwalkerEntity.SetAttribute<string>(ClassAttributeKey, teklaReinforcement.Class.ToString());
            struwalkerEntity.SetAttribute<string>(MaterialAttributeKey, teklaReinforcement.Grade);

            // The report Hashtable holds boxed values, hence the cast to double; each value is
            // handed to SetAttribute with a unit type (Length, Area, Volume or Mass), which takes
            // the raw double as given.
            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.LengthReportKey)) {
                struwalkerEntity.SetAttribute<Length>(LengthAttributeKey, (double)doubleResults[TeklaAttributes.LengthReportKey]);
            }

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.GrossLengthReportKey)) {
                struwalkerEntity.SetAttribute<Length>(GrossLengthAttributeKey,
                    (double)doubleResults[TeklaAttributes.GrossLengthReportKey]);
            }

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.WidthReportKey)) {
                struwalkerEntity.SetAttribute<Length>(WidthAttributeKey,
                    (double)doubleResults[TeklaAttributes.WidthReportKey]);
            }

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.HeightReportKey)) {
                struwalkerEntity.SetAttribute<Length>(HeightAttributeKey,
                    (double)doubleResults[TeklaAttributes.HeightReportKey]);
            }

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.AreaReportKey)) {
                struwalkerEntity.SetAttribute<Area>(AreaAttributeKey,
                    (double)doubleResults[TeklaAttributes.AreaReportKey]);
            }

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.VolumeReportKey)) {
                struwalkerEntity.SetAttribute<Volume>(VolumeAttributeKey,
                    (double)doubleResults[TeklaAttributes.VolumeReportKey]);
            }

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.WeightReportKey)) {
                struwalkerEntity.SetAttribute<Mass>(WeightAttributeKey,
                    (double)doubleResults[TeklaAttributes.WeightReportKey]);
            }

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.GrossWeightReportKey)) {
                struwalkerEntity.SetAttribute<Mass>(GrossWeightAttributeKey,
                    (double)doubleResults[TeklaAttributes.GrossWeightReportKey]);
            }

            // The centre of gravity is written only when all three coordinates were reported; if
            // any one is missing the attribute is skipped rather than padded with zero.
            if (doubleReportResult
                && doubleResults.ContainsKey(TeklaAttributes.CogXReportKey)
                && doubleResults.ContainsKey(TeklaAttributes.CogYReportKey)
                && doubleResults.ContainsKey(TeklaAttributes.CogZReportKey)) {
                double x = (double)doubleResults[TeklaAttributes.CogXReportKey];
                double y = (double)doubleResults[TeklaAttributes.CogYReportKey];
                double z = (double)doubleResults[TeklaAttributes.CogZReportKey];
                struwalkerEntity.SetAttribute<Vector3>(CentreOfGravityAttributeKey, new Vector3(x, y, z));
            }

            // The new Phase is only a starting value; GetPhase replaces it through the out
            // parameter, and the phase number and name are written only when that call succeeds.
            Phase phase = new Phase();

            if (teklaReinforcement.GetPhase(out phase)) {
                // Phase values go through the Attributes indexer, with each definition looked up
                // by name in the entity's parent model, rather than through SetAttribute.
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNumberAttributeKey)] = phase.PhaseNumber;
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] = phase.PhaseName;
            }

            // Without an assembly, the lot number and name come from the rebar's own integer and
            // string reports, stored as the boxed report objects.
            if (struwalkerAssembly == null) {
                if (integerReportResult && integerResults.ContainsKey(TeklaAttributes.LotNumberReportKey)) {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = integerResults[TeklaAttributes.LotNumberReportKey];
                }

                if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.LotNameReportKey)) {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = stringResults[TeklaAttributes.LotNameReportKey];
                }
            } else {
                // With an assembly, the lot values are copied from the assembly's attributes, so
                // each member takes its assembly's lot and the rebar's own lot reports are not
                // used; lotNumber's zero is written only if GetAttribute succeeds.
                int lotNumber = 0;

                if (struwalkerAssembly.GetAttribute<int>(struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey),
                                                         ref lotNumber)) {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = lotNumber;
                }
                string lotName = null;

                if (struwalkerAssembly.GetAttribute<string>(struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey),
                                                            ref lotName)) {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = lotName;
                }
            }
        }
        /// <summary>
        /// Fills an entity from a Tekla bolt group with the same report-batch pattern as the rebar
        /// overload. setIdentifiers false leaves GUID, ID and instance ID untouched; boltSet true
        /// appends BIMReviewStrings.SetCaption to the name and profile text. Bolt groups set an
        /// assembly number instead of a mark and are not added to PositionEntityMap.
        /// </summary>
        private void ApplyAttributes(BoltGroup teklaBoltGroup,
                                      Entity struwalkerEntity,
                                      AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly,
                                      bool setIdentifiers = true, bool boltSet = false)
        {
            Hashtable stringResults = new Hashtable();
            Hashtable doubleResults = new Hashtable();
            Hashtable integerResults = new Hashtable();
            bool stringReportResult = teklaBoltGroup.GetStringReportProperties(TeklaAttributes.BoltStringReportProperties,
                ref stringResults);
            bool doubleReportResult = teklaBoltGroup.GetDoubleReportProperties(TeklaAttributes.BoltDoubleReportProperties,
                ref doubleResults);
            bool integerReportResult = teklaBoltGroup.GetIntegerReportProperties(TeklaAttributes.BoltIntegerReportProperties,
                ref integerResults);
            if (setIdentifiers) {
                struwalkerEntity.SetAttribute<string>(UniqueIdentifierAttributeKey, teklaBoltGroup.Identifier.GUID.ToString());
                struwalkerEntity.SetAttribute<int>(IdentifierAttributeKey, teklaBoltGroup.Identifier.ID);
                struwalkerEntity.SetInstanceID(teklaBoltGroup.Identifier.GUID.ToString());
            }

            // The assembly position has the out-of-date suffix removed, the same way rebar marks
            // are cleaned.
            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.AssemblyPositionReportKey)) {
                struwalkerEntity.SetAttribute<string>(AssemblyNumberAttributeKey, RemoveOutOfDateMarkSuffix(stringResults[TeklaAttributes.AssemblyPositionReportKey].ToString()));
            }

            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.NamePropertyKey)) {
                string profile = stringResults[TeklaAttributes.NamePropertyKey] as string;
                // Removing any non-breaking spaces from string
                // (auto generated single threaded strings add these spaces to bolt column property meaning the nameReport is not found.)
                profile = profile.ToString(System.Globalization.CultureInfo.InvariantCulture);
                profile = profile.Replace('\u00A0', ' ');
                stringResults[TeklaAttributes.NamePropertyKey] = profile;
                // Name and profile get the same text; with boltSet the caption is simply
                // concatenated onto the cleaned name, with no separator added here.
                string profileStr = boltSet ? stringResults[TeklaAttributes.NamePropertyKey].ToString() + BIMReviewStrings.SetCaption : stringResults[TeklaAttributes.NamePropertyKey].ToString();
                struwalkerEntity.SetAttribute<string>(NameAttributeKey, profileStr);
                struwalkerEntity.SetAttribute<string>(ProfileAttributeKey, profileStr);
            }

            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.FinishPropertyKey)) {
                struwalkerEntity.SetAttribute<object>(FinishAttributeKey,
                    stringResults[TeklaAttributes.FinishPropertyKey]);
            }

            // Size, standard, type and count are read from BoltGroup properties rather than
            // reports, so they are set on every call; the bolt standard is written both as the
            // material and as the bolt standard.
            struwalkerEntity.SetAttribute<Length>(SizeAttributeKey, teklaBoltGroup.BoltSize);
            struwalkerEntity.SetAttribute<string>(MaterialAttributeKey, teklaBoltGroup.BoltStandard);
            struwalkerEntity.SetAttribute<string>(BoltStandardKey, teklaBoltGroup.BoltStandard);
            // Only BOLT_TYPE_SITE gives "Site"; every other bolt type value is written as
            // "Workshop".
            struwalkerEntity.SetAttribute<string>(BoltTypeKey, teklaBoltGroup.BoltType == BoltGroup.BoltTypeEnum.BOLT_TYPE_SITE ? "Site" : "Workshop");
            // The count is the number of bolt positions in the group, one per bolt.
            struwalkerEntity.SetAttribute<int>(BoltCountKey, teklaBoltGroup.BoltPositions.Count);

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.LengthReportKey)) {
                struwalkerEntity.SetAttribute<Length>(LengthAttributeKey,
                    (double)doubleResults[TeklaAttributes.LengthReportKey]);
            }

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.GrossLengthReportKey)) {
                struwalkerEntity.SetAttribute<Length>(GrossLengthAttributeKey,
                    (double)doubleResults[TeklaAttributes.GrossLengthReportKey]);
            }

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.WeightReportKey)) {
                struwalkerEntity.SetAttribute<Mass>(WeightAttributeKey,
                    (double)doubleResults[TeklaAttributes.WeightReportKey]);
            }

            Phase phase = new Phase();

            if (teklaBoltGroup.GetPhase(out phase)) {
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNumberAttributeKey)] = phase.PhaseNumber;
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] = phase.PhaseName;
            }

            // The element type is always set to the IFC mechanical-fastener class name, whatever
            // was reported.
            struwalkerEntity.SetAttribute<string>(ElementTypeAttributeKey, "IfcMechanicalFastener");

            // Lot data follows the same rule as for rebar: the group's own reports when there is
            // no assembly, the assembly's attributes when there is one.
            if (struwalkerAssembly == null) {
                if (integerReportResult && integerResults.ContainsKey(TeklaAttributes.LotNumberReportKey)) {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = integerResults[TeklaAttributes.LotNumberReportKey];
                }

                if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.LotNameReportKey)) {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = stringResults[TeklaAttributes.LotNameReportKey];
                }
            } else {
                int lotNumber = 0;

                if (struwalkerAssembly.GetAttribute<int>(struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey),
                                                         ref lotNumber)) {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = lotNumber;
                }

                string lotName = null;

                if (struwalkerAssembly.GetAttribute<string>(struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey),
                                                            ref lotName)) {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = lotName;
                }
            }
        }
        /// <summary>
        /// Applies nut data from a bolt group to an entity, using property lists supplied by the
        /// caller; values are found only under the TeklaAttributes nut keys, so the lists must
        /// request them. When no nut name is reported, the fallback rewrites the name already on
        /// the entity, so the result depends on what was written to that entity before this call.
        /// </summary>
        private void ApplyNutAttributes(BoltGroup teklaBoltGroup, Entity struwalkerEntity,
                                         ArrayList nutStringProperties, ArrayList nutDoubleProperties)
        {
            Hashtable stringResults = new Hashtable();
            Hashtable doubleResults = new Hashtable();
            bool stringReportResult = teklaBoltGroup.GetStringReportProperties(nutStringProperties,
                ref stringResults);
            bool doubleReportResult = teklaBoltGroup.GetDoubleReportProperties(nutDoubleProperties,
                ref doubleResults);

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.NutWeightReportKey)) {
                struwalkerEntity.SetAttribute<Mass>(WeightAttributeKey,
                    (double)doubleResults[TeklaAttributes.NutWeightReportKey]);
            }
            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.NutInnerDiameterReportKey)) {
                struwalkerEntity.SetAttribute<Length>(InnerDiameterKey,
                    (double)doubleResults[TeklaAttributes.NutInnerDiameterReportKey]);
            }
            // The diameter stays Length.Zero if it was not reported, and that zero is still used
            // when a profile string is rebuilt below.
            Length nutDiameter = Length.Zero;
            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.NutDiameterReportKey)) {
                nutDiameter = (double)doubleResults[TeklaAttributes.NutDiameterReportKey];
                struwalkerEntity.SetAttribute<Length>(ProfileDiameterAttributeKey,
                    nutDiameter);
            }
            // Convert.ToString turns a missing key into an empty string rather than null. If the
            // reported standard is not a key in NutMaterialMap, the text before the first '/' of
            // the type-one report is tried instead; for example "X/Y" gives "X".
            string nutStandard = Convert.ToString(stringResults[TeklaAttributes.BoltStandardReportKey]);
            string nutSingleNameOne = Convert.ToString(stringResults[TeklaAttributes.BoltTypeOneReportKey]);
            if (!NutMaterialMap.ContainsKey(nutStandard)) {
                nutStandard = nutSingleNameOne.Split(new char[] { '/' }).FirstOrDefault();
            }

            string nutType = null;
            // The first nut type key wins and the second is read only when the first is absent.
            // The material is the mapped value for the standard when that value is non-blank,
            // otherwise the raw nut type.
            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.NutTypeReportKey)) {
                nutType = stringResults[TeklaAttributes.NutTypeReportKey].ToString();
                struwalkerEntity.SetAttribute<string>(MaterialAttributeKey,
                    NutMaterialMap.ContainsKey(nutStandard) && !string.IsNullOrWhiteSpace(NutMaterialMap[nutStandard])
                    ? NutMaterialMap[nutStandard]
                    : nutType);
                struwalkerEntity.SetAttribute<string>(NutTypeKey, nutType);
            }
            else if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.NutTwoTypeReportKey)) {
                nutType = stringResults[TeklaAttributes.NutTwoTypeReportKey].ToString();
                struwalkerEntity.SetAttribute<string>(MaterialAttributeKey,
                    NutMaterialMap.ContainsKey(nutStandard) && !string.IsNullOrWhiteSpace(NutMaterialMap[nutStandard])
                    ? NutMaterialMap[nutStandard]
                    : nutType);
                struwalkerEntity.SetAttribute<string>(NutTypeKey, nutType);
            }

            // The profile text comes from the first nut name key, or the second when the first is
            // missing; it stays null when neither is reported.
            string profileStr = null;
            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.NutNameReportKey)) {
                profileStr = stringResults[TeklaAttributes.NutNameReportKey].ToString();
            }
            else if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.NutTwoNameReportKey)) {
                profileStr = stringResults[TeklaAttributes.NutTwoNameReportKey].ToString();
            }
            string currentProfileString = string.Empty;
            // A rewrite needs a nut type, a standard found in the map and a non-blank mapped
            // material; without all three the reported profile is kept as it is.
            if (!string.IsNullOrWhiteSpace(profileStr)) {
                if (!string.IsNullOrWhiteSpace(nutType) && NutMaterialMap.ContainsKey(nutStandard) && !string.IsNullOrWhiteSpace(NutMaterialMap[nutStandard])) {
                    // When the type appears in the profile, it is replaced by the material, and so
                    // is the type with underscores turned into spaces. For example, type "A_B" and
                    // material "M" turn "N A B" into "N M".
                    if (profileStr.Contains(nutType)) {
                        profileStr = profileStr.Replace(nutType, NutMaterialMap[nutStandard]);
                        profileStr = profileStr.Replace(nutType.Replace('_', ' '), NutMaterialMap[nutStandard]);
                    } else {
                        // Otherwise the first token split on space, dash or underscore is joined
                        // with the diameter, formatted in mUnits, and the material, giving "token
                        // diameter material".
                        string nutProfile = profileStr.Split(new char[] { ' ', '-', '_' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                        if (!string.IsNullOrWhiteSpace(nutProfile)) {
                            profileStr = string.Format("{0} {1} {2}", nutProfile, nutDiameter.ToString(mUnits), NutMaterialMap[nutStandard]);
                        }
                    }
                }
            } else if (struwalkerEntity.GetAttribute<string>(NameAttributeKey, out currentProfileString)) {
                // Fallback in case the profile string is empty, which it can be.
                if (!string.IsNullOrWhiteSpace(nutType) && NutMaterialMap.ContainsKey(nutStandard) && !string.IsNullOrWhiteSpace(NutMaterialMap[nutStandard])) {
                    // The fallback applies the same two rewrites to the entity's current name; if
                    // the rewrite conditions fail, profileStr stays null and the name is left
                    // unchanged.
                    if (currentProfileString.Contains(nutType)) {
                        profileStr = currentProfileString.Replace(nutType, NutMaterialMap[nutStandard]);
                        profileStr = profileStr.Replace(nutType.Replace('_', ' '), NutMaterialMap[nutStandard]);
                    } else {
                        string nutProfile = currentProfileString.Split(new char[] { ' ', '-', '_' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                        if (!string.IsNullOrWhiteSpace(nutProfile)) {
                            profileStr = string.Format("{0} {1} {2}", nutProfile, nutDiameter.ToString(mUnits), NutMaterialMap[nutStandard]);
                        }
                    }
                }
            }
            // Name and profile are written only for non-blank text, so an empty report never
            // clears an existing name.
            if (!string.IsNullOrWhiteSpace(profileStr)) {
                struwalkerEntity.SetAttribute<string>(NameAttributeKey, profileStr);
                struwalkerEntity.SetAttribute<string>(ProfileAttributeKey, profileStr);
            }

            // Assembly number and bolt count are written here as well, so a nut entity carries
            // them whether or not the bolt overload was applied to it.
            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.AssemblyPositionReportKey)) {
                struwalkerEntity.SetAttribute<string>(AssemblyNumberAttributeKey, RemoveOutOfDateMarkSuffix(stringResults[TeklaAttributes.AssemblyPositionReportKey].ToString()));
            }

            struwalkerEntity.SetAttribute<int>(BoltCountKey, teklaBoltGroup.BoltPositions.Count);
        }
        /// <summary>
        /// Mirrors ApplyNutAttributes for washers, using WasherMaterialMap and three alternative
        /// type and name keys, tried in order so that the first key present wins.
        /// </summary>
        private void ApplyWasherAttributes(BoltGroup teklaBoltGroup, Entity struwalkerEntity,
                                             ArrayList washerStringProperties, ArrayList washerDoubleProperties)
        {
            Hashtable stringResults = new Hashtable();
            Hashtable doubleResults = new Hashtable();
            bool stringReportResult = teklaBoltGroup.GetStringReportProperties(washerStringProperties,
                ref stringResults);
            bool doubleReportResult = teklaBoltGroup.GetDoubleReportProperties(washerDoubleProperties,
                ref doubleResults);

            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.WasherWeightReportKey)) {
                struwalkerEntity.SetAttribute<Mass>(WeightAttributeKey,
                    (double)doubleResults[TeklaAttributes.WasherWeightReportKey]);
            }
            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.WasherInnerDiameterReportKey)) {
                struwalkerEntity.SetAttribute<Length>(InnerDiameterKey,
                    (double)doubleResults[TeklaAttributes.WasherInnerDiameterReportKey]);
            }
            Length washerDiameter = Length.Zero;
            if (doubleReportResult && doubleResults.ContainsKey(TeklaAttributes.WasherDiameterReportKey)) {
                washerDiameter = (double)doubleResults[TeklaAttributes.WasherDiameterReportKey];
                struwalkerEntity.SetAttribute<Length>(ProfileDiameterAttributeKey,
                    washerDiameter);
            }
            // As with nuts, a standard not found in WasherMaterialMap is replaced by the text
            // before the first '/' of the type-one report.
            string washerStandard = Convert.ToString(stringResults[TeklaAttributes.BoltStandardReportKey]);
            string washerSingleNameOne = Convert.ToString(stringResults[TeklaAttributes.BoltTypeOneReportKey]);
            if (!WasherMaterialMap.ContainsKey(washerStandard)) {
                washerStandard = washerSingleNameOne.Split(new char[] { '/' }).FirstOrDefault();
            }
            string washerType = null;
            // The material is the mapped value for the standard when that value is non-blank,
            // otherwise the raw washer type text.
            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.WasherTypeReportKey)) {
                washerType = stringResults[TeklaAttributes.WasherTypeReportKey].ToString();
                struwalkerEntity.SetAttribute<string>(MaterialAttributeKey,
                    WasherMaterialMap.ContainsKey(washerStandard) && !string.IsNullOrWhiteSpace(WasherMaterialMap[washerStandard])
                    ? WasherMaterialMap[washerStandard]
                    : washerType);
                // Unlike the nut type, the washer type attribute stores the report object itself
                // through SetAttribute<object>, not its string form.
                struwalkerEntity.SetAttribute<object>(WasherTypeKey, stringResults[TeklaAttributes.WasherTypeReportKey]);
            }
            else if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.WasherTwoTypeReportKey)) {
                washerType = stringResults[TeklaAttributes.WasherTwoTypeReportKey].ToString();
                struwalkerEntity.SetAttribute<string>(MaterialAttributeKey,
                    WasherMaterialMap.ContainsKey(washerStandard) && !string.IsNullOrWhiteSpace(WasherMaterialMap[washerStandard])
                    ? WasherMaterialMap[washerStandard]
                    : washerType);
                struwalkerEntity.SetAttribute<object>(WasherTypeKey, stringResults[TeklaAttributes.WasherTwoTypeReportKey]);
            }
            else if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.WasherThreeTypeReportKey)) {
                washerType = stringResults[TeklaAttributes.WasherThreeTypeReportKey].ToString();
                struwalkerEntity.SetAttribute<string>(MaterialAttributeKey,
                    WasherMaterialMap.ContainsKey(washerStandard) && !string.IsNullOrWhiteSpace(WasherMaterialMap[washerStandard])
                    ? WasherMaterialMap[washerStandard]
                    : washerType);
                struwalkerEntity.SetAttribute<object>(WasherTypeKey, stringResults[TeklaAttributes.WasherThreeTypeReportKey]);
            }
            // profileStr stays null when none of the three washer name keys was reported, which
            // sends control to the fallback on the current name.
            string profileStr = null;
            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.WasherNameReportKey)) {
                profileStr = stringResults[TeklaAttributes.WasherNameReportKey].ToString();
            }
            else if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.WasherTwoNameReportKey)) {
                profileStr = stringResults[TeklaAttributes.WasherTwoNameReportKey].ToString();
            }
            else if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.WasherThreeNameReportKey)) {
                profileStr = stringResults[TeklaAttributes.WasherThreeNameReportKey].ToString();
            }
            string currentProfileString = string.Empty;
            // The rewrite follows the nut rules: replace the type text, and its
            // underscore-to-space form, with the material, or else rebuild the text as first
            // token, washer diameter in mUnits, and material.
            if (!string.IsNullOrWhiteSpace(profileStr)) {
                if (!string.IsNullOrWhiteSpace(washerType) && WasherMaterialMap.ContainsKey(washerStandard) && !string.IsNullOrWhiteSpace(WasherMaterialMap[washerStandard])) {
                    if (profileStr.Contains(washerType)) {
                        profileStr = profileStr.Replace(washerType, WasherMaterialMap[washerStandard]);
                        profileStr = profileStr.Replace(washerType.Replace('_', ' '), WasherMaterialMap[washerStandard]);
                    } else {
                        string washerProfile = profileStr.Split(new char[] { ' ', '-', '_' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                        if (!string.IsNullOrWhiteSpace(washerProfile)) {
                            profileStr = string.Format("{0} {1} {2}", washerProfile, washerDiameter.ToString(mUnits), WasherMaterialMap[washerStandard]);
                        }
                    }
                }
            } else if (struwalkerEntity.GetAttribute<string>(NameAttributeKey, out currentProfileString)) {
                // Fallback in case the profile string is empty, which it can be.
                if (!string.IsNullOrWhiteSpace(washerType) && WasherMaterialMap.ContainsKey(washerStandard) && !string.IsNullOrWhiteSpace(WasherMaterialMap[washerStandard])) {
                    // Fallback on the entity's existing name when no washer name was reported;
                    // with no usable type or mapped material nothing is rewritten.
                    if (currentProfileString.Contains(washerType)) {
                        profileStr = currentProfileString.Replace(washerType, WasherMaterialMap[washerStandard]);
                        profileStr = profileStr.Replace(washerType.Replace('_', ' '), WasherMaterialMap[washerStandard]);
                    } else {
                        string washerProfile = currentProfileString.Split(new char[] { ' ', '-', '_' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
                        if (!string.IsNullOrWhiteSpace(washerProfile)) {
                            profileStr = string.Format("{0} {1} {2}", washerProfile, washerDiameter.ToString(mUnits), WasherMaterialMap[washerStandard]);
                        }
                    }
                }
            }
            // Only non-blank text is written, so the entity keeps its existing name otherwise.
            if (!string.IsNullOrWhiteSpace(profileStr)) {
                struwalkerEntity.SetAttribute<string>(NameAttributeKey, profileStr);
                struwalkerEntity.SetAttribute<string>(ProfileAttributeKey, profileStr);
            }

            // Assembly number and bolt count are repeated so the washer entity carries them on its
            // own.
            if (stringReportResult && stringResults.ContainsKey(TeklaAttributes.AssemblyPositionReportKey)) {
                struwalkerEntity.SetAttribute<string>(AssemblyNumberAttributeKey, RemoveOutOfDateMarkSuffix(stringResults[TeklaAttributes.AssemblyPositionReportKey].ToString()));
            }

            struwalkerEntity.SetAttribute<int>(BoltCountKey, teklaBoltGroup.BoltPositions.Count);
        }
        /// <summary>
        /// Sums, over the part's bolt groups, each group's single-hole area and volume times its
        /// hole count; both outputs start at zero and stay zero when the part has no bolts or only
        /// studs. For example, a group with 4 holes of area 300 and volume 6000 adds 1200 and
        /// 24000.
        /// </summary>
        private void CalculateHoleAreaVolumes(Tekla.Structures.Model.Model teklaModel, Part teklaPart,
                                               out double totalArea, out double totalVolume)
        {
            totalArea = 0.0;
            totalVolume = 0.0;

            // The plane current on entry is saved so it can be reapplied before each group and
            // once more at the end.
            TransformationPlane tempTransformationPlane = teklaModel.GetWorkPlaneHandler().GetCurrentTransformationPlane();
            double areaOfHole = 0.0;
            double volumeOfHole = 0.0;

            ModelObjectEnumerator boltCol = teklaPart.GetBolts();

            foreach (BoltGroup bolt in boltCol) {
                // Each group was read in this plane; undo the plane the group before set.
                teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(tempTransformationPlane);
                if (bolt != null) {
                    Hashtable nameCol = new Hashtable();
                    // Only NAME is requested for the stud check; if that report returns nothing,
                    // nameCol is empty and the group is handled as an ordinary bolt.
                    bolt.GetStringReportProperties(new ArrayList() { "NAME" }, ref nameCol);
                    // Hack to avoid calculating hole area/volume for studs.
                    // Studs leave no hole, and have a simple bulge deducted instead
                    // Doesn't cover other odd cases such as treads/disc nature of connection
                    if (nameCol.Count > 0 && mBoltHoleManager.GetBoltType(nameCol["NAME"].ToString()) == ScrewItemType.Stud) {
                        continue;
                    }
                    // The per-hole values are reset for each group, so a value from the previous
                    // group cannot carry over into this group's sum.
                    areaOfHole = 0.0;
                    volumeOfHole = 0.0;
                    // The hole count is taken before the single-hole calculation, and both results
                    // are combined only after both calls return.
                    int numberOfHoles = NumberOfBoltHoles(teklaModel, teklaPart, bolt);
                    CalculateSingleHoleAreaVolume(teklaModel, bolt, teklaPart, out areaOfHole, out volumeOfHole);
                    totalArea = totalArea + (areaOfHole * numberOfHoles);
                    totalVolume = totalVolume + (volumeOfHole * numberOfHoles);
                }
            }
            // A final restore returns the caller to the entry plane, including when the last group
            // was skipped or the part had no bolt groups.
            teklaModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(tempTransformationPlane);
        }
        /// <summary>
        /// Chooses how many holes a bolt group makes in a part from its PROFILE_TYPE report. Plates
        /// use one hole per bolt position, and flanged and special profiles use their own counting
        /// helpers; if the report fails, profileType stays empty and the part is treated as a
        /// special profile.
        /// </summary>
        private int NumberOfBoltHoles(Tekla.Structures.Model.Model teklaModel, Part teklaPart, BoltGroup bolt)
        {
            int numberOfHoles = 0;
            string profileType = string.Empty;
            teklaPart.GetReportProperty("PROFILE_TYPE", ref profileType);
            switch (IdentifyPartType(profileType)) {
                case ProfileTypes.Plate:
                    numberOfHoles = bolt.BoltPositions.Count;
                    break;
                case ProfileTypes.ProfileWithWebAndFlanges:
                    numberOfHoles = CalculateHoleCountForProfileWithFlanges(teklaPart, bolt);
                    break;
                case ProfileTypes.SpecialProfiles:
                    numberOfHoles = CalculateHoleCountForSpecialProfiles(teklaModel, teklaPart, bolt);
                    break;
                default:
                    numberOfHoles = bolt.BoltPositions.Count;
                    break;
            }
            return numberOfHoles;
        }
        /// <summary>
        /// The match is exact and case-sensitive: "I", "T" and "U" are treated as web-and-flange
        /// profiles, "B" and "L" as plates, and anything else, including an empty or lowercase
        /// value, as a special profile; for example "C" gives SpecialProfiles.
        /// </summary>
        private static ProfileTypes IdentifyPartType(string profileType)
        {
            string[] profileWithWebAndFlanges = { "I", "T", "U" };
            if (profileWithWebAndFlanges.Contains(profileType)) {
                return ProfileTypes.ProfileWithWebAndFlanges;
            } else if (profileType == "B" || profileType == "L") {
                return ProfileTypes.Plate;
            }

            return ProfileTypes.SpecialProfiles;
        }
    }
}
