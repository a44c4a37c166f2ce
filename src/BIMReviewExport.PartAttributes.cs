/*
 * Copies a modelling part's identity, marks, dimensions, profile, mass properties, geometry,
 * phase, lot and drawing data onto an exported entity as typed attributes. ApplyAttributes reads
 * three batches of report properties up front and then checks them key by key, so a value the part
 * does not report is left unset on the entity. Along the way it updates two collections that
 * persist across calls: PositionEntityMap groups entities by cleaned part mark, and
 * mPlateDimensionProfileMap keeps the first profile string seen for each set of three rounded
 * dimensions. Later "B" parts whose dimensions match a stored set in any order reuse that stored
 * string. ApplyProfileAttributes separately adds cross-section details from a profile object,
 * chosen by its shape.
 */
using System;
using System.Runtime.Versioning;
using AC.Applications.StruWalker.Controls;
using Tekla.Structures.Model;
using Tekla.Structures.Plugins;
using AC.Shared.StruCad;
using Tekla.Structures.Geometry3d;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TS = Tekla.Structures;
using Tekla.Structures.Dialog;
using System.Drawing;
using System.Globalization;
using AC.Shared.Geometry;
using AC.Shared.Utility;
using Tekla.Structures.Catalogs;

namespace BIMReview
{
    internal sealed partial class BIMReviewExport
    {
        /// <summary>
        /// Fills struwalkerEntity from teklaPart in a fixed order. Identity and marks come first,
        /// then plain properties and sizes, then the profile string, then area, volume and weight
        /// with optional hole deductions, then geometry, position, phase, lot and drawing data. The
        /// profile step must come before the profile-type lookup, because the lookup uses the
        /// converted string that the profile step leaves in accurateString. Lot values come from
        /// the part itself when struwalkerAssembly is null and are copied from the assembly
        /// otherwise.
        /// </summary>
        private void ApplyAttributes(Tekla.Structures.Model.Part teklaPart, Entity struwalkerEntity,
    AC.Applications.StruWalker.Controls.Assembly struwalkerAssembly, Tekla.Structures.Model.Model teklaModel)
        {
            // The three tables are filled by the report-property calls below; each returns a flag,
            // and every later read checks both that flag and ContainsKey, so a missing key is
            // skipped instead of throwing or unboxing null.
            Hashtable strProps = new Hashtable();
            Hashtable dblProps = new Hashtable();
            Hashtable intProps = new Hashtable();

            bool strAvailable = teklaPart.GetStringReportProperties(TeklaAttributes.PartStringReportProperties, ref strProps);
            bool dblAvailable = teklaPart.GetDoubleReportProperties(TeklaAttributes.PartDoubleReportProperties, ref dblProps);
            bool intAvailable = teklaPart.GetIntegerReportProperties(TeklaAttributes.PartIntegerReportProperties, ref intProps);

            // The GUID is stored twice, as an attribute and as the entity's instance ID, while the
            // numeric ID goes into its own attribute.
            struwalkerEntity.SetAttribute<string>(UniqueIdentifierAttributeKey, teklaPart.Identifier.GUID.ToString());
            struwalkerEntity.SetAttribute<int>(IdentifierAttributeKey, teklaPart.Identifier.ID);

            struwalkerEntity.SetInstanceID(teklaPart.Identifier.GUID.ToString());
            if (strAvailable && strProps.ContainsKey(TeklaAttributes.AssemblyPositionReportKey))
            {
                // The assembly mark passes through RemoveOutOfDateMarkSuffix before it is stored,
                // so the attribute holds the same cleaned form that is used for part marks below.
                struwalkerEntity.SetAttribute<string>(AssemblyNumberAttributeKey, RemoveOutOfDateMarkSuffix(strProps[TeklaAttributes.AssemblyPositionReportKey].ToString()));
            }

            string prelimAssemblyNumber = null;
            // PreliminaryMarkAttributeKey can be written twice; when the part also has the
            // preliminary part mark user property, that later write replaces the value set here.
            if (teklaPart.GetUserProperty(TeklaAttributes.PrelimAssemblyMarkUserPropertyKey, ref prelimAssemblyNumber))
            {
                struwalkerEntity.SetAttribute<string>(PreliminaryMarkAttributeKey, prelimAssemblyNumber);
            }

            if (strAvailable && strProps.ContainsKey(TeklaAttributes.PartPositionReportKey))
            {
                // The cleaned part position becomes both the part number and the mark, and the
                // same cleaned string is used as the PositionEntityMap key so all these values
                // stay identical.
                struwalkerEntity.SetAttribute<string>(PartNumberAttributeKey, RemoveOutOfDateMarkSuffix(strProps[TeklaAttributes.PartPositionReportKey].ToString()));
                struwalkerEntity.SetAttribute<string>(MarkAttributeKey, RemoveOutOfDateMarkSuffix(strProps[TeklaAttributes.PartPositionReportKey].ToString()));

                // Keep track of position so that double values can be assigned to the correct entity during management
                if (PositionEntityMap.ContainsKey(RemoveOutOfDateMarkSuffix(strProps[TeklaAttributes.PartPositionReportKey].ToString())))
                {
                    PositionEntityMap[RemoveOutOfDateMarkSuffix(strProps[TeklaAttributes.PartPositionReportKey].ToString())].Add(struwalkerEntity);
                }
                else
                {
                    PositionEntityMap.Add(RemoveOutOfDateMarkSuffix(strProps[TeklaAttributes.PartPositionReportKey].ToString()), new List<Entity>() { struwalkerEntity });
                }
            }

            string prelimPartNumber = null;
            if (teklaPart.GetUserProperty(TeklaAttributes.PrelimMarkUserPropertyKey, ref prelimPartNumber))
            {
                struwalkerEntity.SetAttribute<string>(PreliminaryMarkAttributeKey, prelimPartNumber);
            }
            struwalkerEntity.SetAttribute<string>(NameAttributeKey, teklaPart.Name);
            struwalkerEntity.SetAttribute<string>(ClassAttributeKey, teklaPart.Class);
            struwalkerEntity.SetAttribute<string>(FinishAttributeKey, teklaPart.Finish);
            struwalkerEntity.SetAttribute<string>(MaterialAttributeKey, teklaPart.Material.MaterialString);

            // Cambering is stored as a plain double, not as a Length, unlike the size attributes
            // below.
            struwalkerEntity.SetAttribute<double>(CamberingAttributeKey, teklaPart.DeformingData.Cambering);


            // NaN marks a size the part did not report; the dimension matching below runs only
            // when all three sizes are real numbers.
            double lengthValue = double.NaN;
            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.LengthReportKey))
            {
                lengthValue = (double)dblProps[TeklaAttributes.LengthReportKey];
                struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(LengthAttributeKey, (AC.Shared.Utility.Length)lengthValue);
            }

            double widthValue = double.NaN;
            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.WidthReportKey))
            {
                widthValue = (double)dblProps[TeklaAttributes.WidthReportKey];
                struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(WidthAttributeKey, (AC.Shared.Utility.Length)widthValue);
            }

            double heightValue = double.NaN;
            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.HeightReportKey))
            {
                heightValue = (double)dblProps[TeklaAttributes.HeightReportKey];
                struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(HeightAttributeKey, (AC.Shared.Utility.Length)heightValue);
            }

            // The profile report property, when present, replaces the profile string taken
            // directly from the part.
            string profileString = teklaPart.Profile.ProfileString;
            if (strAvailable && strProps.ContainsKey(TeklaAttributes.ProfilePropertyKey))
            {
                profileString = strProps[TeklaAttributes.ProfilePropertyKey].ToString();
            }

            // Stays null unless the unit-conversion step below sets it; the profile-type lookup
            // near the end relies on that.
            string accurateString = null;

            // Everything in this block applies only when the profile-type report value is exactly
            // "B".
            if (strAvailable && strProps.ContainsKey(TeklaAttributes.ProfileType) && strProps[TeklaAttributes.ProfileType].ToString() == "B")
            {
                if (mUsingFlatProps)
                {
                    // Takes the height from the text after the first '*'. For "PL10*200" the parts
                    // are "PL10" and "200", so the height becomes 200 and overwrites the reported
                    // height. A second part that is not an invariant-culture number makes
                    // double.Parse throw, and nothing in this method catches it.
                    var output = profileString.Split('*');
                    if (output.Length > 1)
                    {
                        var parsedHeight = double.Parse(output[1], CultureInfo.InvariantCulture);
                        heightValue = parsedHeight;
                        struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(HeightAttributeKey, (AC.Shared.Utility.Length)parsedHeight);
                    }
                }

                var toSkip = false;
                // Looks for a stored profile whose three dimensions match this part's rounded
                // sizes in any order. Each stored value removes at most one matching entry, so
                // duplicates count. Sizes (10, 10, 200) against a stored (200, 10, 10) reduce to
                // an empty list and match. Against (10, 200, 5) one 10 is left, so there is no
                // match.
                if (!double.IsNaN(lengthValue) && !double.IsNaN(widthValue) && !double.IsNaN(heightValue))
                {
                    foreach (var key in mPlateDimensionProfileMap)
                    {
                        // The list is rebuilt for each stored key because the removals below
                        // change it. Rounding to three places lets tiny float differences compare
                        // as equal.
                        var plateDims = new List<double>() { Math.Round(lengthValue, 3), Math.Round(widthValue, 3), Math.Round(heightValue, 3) };
                        if (plateDims.Contains(key.Key.Item1))
                        {
                            plateDims.Remove(key.Key.Item1);
                        }
                        if (plateDims.Contains(key.Key.Item2))
                        {
                            plateDims.Remove(key.Key.Item2);
                        }
                        if (plateDims.Contains(key.Key.Item3))
                        {
                            plateDims.Remove(key.Key.Item3);
                        }

                        if (plateDims.Count == 0)
                        {
                            // On a match, the earlier part's profile string replaces this one, so
                            // parts with the same sizes in a different orientation report one
                            // profile.
                            profileString = key.Value;
                            toSkip = true;
                            break;
                        }
                    }
                }

                // Only a combination with no match is stored. The map therefore never gets a
                // second key that is a reordering of an existing one, and the first part seen with
                // those sizes sets the profile.
                if (!toSkip && !double.IsNaN(lengthValue) && !double.IsNaN(widthValue) && !double.IsNaN(heightValue))
                {
                    mPlateDimensionProfileMap.Add(Tuple.Create(Math.Round(lengthValue, 3), Math.Round(widthValue, 3), Math.Round(heightValue, 3)), profileString);
                }

                // Renaming runs only when US-style output or a replacement prefix is configured,
                // at least one known prefix exists, and the width was reported, because the
                // US-style text is built from the width.
                if ((mExportUSStylePlateProfiles || !string.IsNullOrWhiteSpace(mNewPlatePrefix))
                    && mPlateProfilePrefixes.Count > 0 && strAvailable && dblAvailable && dblProps.ContainsKey(TeklaAttributes.WidthReportKey))
                {
                    string matchingPrefix = string.Empty;
                    string prefixToUse = string.Empty;
                    // Longest prefixes are tried first, so a longer known prefix wins over a
                    // shorter one that it starts with. The loop stops at the first match.
                    foreach (var prefix in mPlateProfilePrefixes.OrderByDescending(x => x.Length))
                    {
                        if (profileString.StartsWith(prefix))
                        {
                            matchingPrefix = prefix;
                            if (string.IsNullOrWhiteSpace(mNewPlatePrefix))
                            {
                                prefixToUse = prefix;
                            }
                            else
                            {
                                prefixToUse = mNewPlatePrefix;
                            }
                            break;
                        }
                    }
                    // When no known prefix starts the profile string, prefixToUse stays empty,
                    // nothing is set here, and the general profile handling below sets the
                    // attribute instead.
                    if (!string.IsNullOrWhiteSpace(prefixToUse))
                    {
                        var newProfileString = prefixToUse;

                        if (mExportUSStylePlateProfiles)
                        {
                            var width = (AC.Shared.Utility.Length)(double)dblProps[TeklaAttributes.WidthReportKey];
                            // Metric documents add the width in millimetres with one decimal, so a
                            // 12.345 mm width under prefix "PL" gives "PL12.3".
                            if (struwalkerEntity.ParentModel.ParentDocument.Units == AC.Shared.Utility.UnitsOfMeasurement.METRIC)
                            {
                                newProfileString += width.Millimeters.ToString("#0.0");
                            }
                            else
                            {
                                // Imperial documents write the width as whole inches plus a
                                // fraction in sixteenths. Feet are folded into inches first, so
                                // the result never contains a feet part.
                                bool isNegative = false;
                                int feet = 0;
                                int inches = 0;
                                int fractionNumerator = 0;
                                int maxDenom = 16;
                                var fractionalPart = string.Empty;
                                // Worked case: 1 foot, 2 inches and 8/16 gives inches 14 and text
                                // "14 ". The GCD of 8 and 16 is 8, which reduces the fraction to
                                // 1/2, so the text is 14 1/2 followed by an inch mark. A width of
                                // exactly 14 inches gives 14 followed by an inch mark, with no
                                // fraction.
                                width.GetFeetAndInches(out isNegative, out feet, out inches, out fractionNumerator, maxDenom);
                                if (feet > 0)
                                {
                                    inches += feet * 12;
                                }
                                if (inches != 0)
                                {
                                    fractionalPart += inches.ToString();
                                    fractionalPart += (fractionNumerator == 0 ? "\"" : " ");
                                }
                                if (fractionNumerator != 0)
                                {
                                    fractionalPart += ((feet != 0 && inches == 0) ? "0 " : string.Empty);
                                    var gcd = GetGCD(fractionNumerator, maxDenom);
                                    if (gcd > 1)
                                    {
                                        fractionNumerator /= gcd;
                                        maxDenom /= gcd;
                                    }
                                    fractionalPart += fractionNumerator.ToString() + "/" + maxDenom.ToString() + "\"";
                                }

                                newProfileString += fractionalPart;

                                // With the inch-mark option off, every double quote is removed
                                // from the built string, so the example above becomes "14 1/2"
                                // after the prefix.
                                if (!mShowInchMarkInProfileActive)
                                {
                                    newProfileString = newProfileString.Replace("\"", string.Empty);
                                }
                            }

                        }
                        else
                        {
                            // Without US-style output, the configured prefix replaces the matched
                            // one, so with "FL" configured, "PL10*200" becomes "FL10*200".
                            // String.Replace changes every occurrence of the matched text in the
                            // string, not just the leading one.
                            newProfileString = profileString.Replace(matchingPrefix, prefixToUse);
                        }

                        struwalkerEntity.SetAttribute<string>(ProfileAttributeKey, newProfileString);
                    }
                }
            }

            object accurateProfileValue = null;
            // Runs only when no profile attribute has been set on the entity, which includes parts
            // whose prefix renaming above did not apply.
            if (!struwalkerEntity.GetAttribute<object>(ProfileAttributeKey, out accurateProfileValue))
            {
                try
                {
                    string isImperialString = null;
                    // Conversion to current units happens only when the XS_IMPERIAL advanced
                    // option reads "true" in any letter case and the inch-mark option is on.
                    // Otherwise the profile string is used unchanged.
                    Tekla.Structures.TeklaStructuresSettings.GetAdvancedOption("XS_IMPERIAL", ref isImperialString);
                    if (!string.IsNullOrEmpty(isImperialString) && isImperialString.ToLower() == "true" && mShowInchMarkInProfileActive)
                    {
                        Tekla.Structures.Dialog.ProfileConversion.ConvertToCurrentUnits(profileString, ref accurateString);
                    }
                    else
                    {
                        accurateString = profileString;
                    }
                    // If conversion leaves accurateString null, no profile attribute is written in
                    // this path.
                    if (accurateString != null)
                    {
                        if (mReplaceInvalidProfileChars)
                        {
                            accurateString = SubstituteInvalidCharacters(accurateString);
                        }

                        struwalkerEntity.SetAttribute<string>(ProfileAttributeKey, accurateString);
                    }
                }
                catch (Exception)
                {
                    if (mReplaceInvalidProfileChars)
                    {
                        profileString = SubstituteInvalidCharacters(profileString);
                    }

                    struwalkerEntity.SetAttribute<string>(ProfileAttributeKey, profileString);
                }
            }


            var libraryItem = new LibraryProfileItem();
            // Uses the converted string when there is one. Otherwise it uses the part's own
            // profile string, not the report or mapped value held in profileString.
            libraryItem.Select(accurateString ?? teklaPart.Profile.ProfileString);
            var profileType = libraryItem.ProfileItemType.ToString();
            // Keeps the text after the first underscore. If there is no underscore, IndexOf
            // returns -1, the start index becomes 0, and the whole name is kept.
            struwalkerEntity.SetAttribute<string>(ProfileTypeAttributeKey, profileType.Substring(profileType.IndexOf('_') + 1)); // strip away TS_ from the value;

            if (intAvailable && intProps.ContainsKey(TeklaAttributes.IsPolyBeamPropertyKey))
            {
                // A report value of 1 means true; any other integer is stored as false.
                struwalkerEntity.SetAttribute<bool>(PolyBeamAttributeKey, ((int)intProps[TeklaAttributes.IsPolyBeamPropertyKey] == 1) ? true : false);
            }

            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.GrossLengthReportKey))
            {
                struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(GrossLengthAttributeKey, (AC.Shared.Utility.Length)((double)dblProps[TeklaAttributes.GrossLengthReportKey]));
            }

            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.RadiusReportKey))
            {
                struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(RadiusAttributeKey, (AC.Shared.Utility.Length)((double)dblProps[TeklaAttributes.RadiusReportKey]));
            }

            double holeAdjustedArea = 0.0;
            double holeAdjustedVolume = 0.0;
            // Computed for every part, even when mModifyWeights is off and the results are not
            // used.
            CalculateHoleAreaVolumes(teklaModel, teklaPart, out holeAdjustedArea, out holeAdjustedVolume);

            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.AreaReportKey))
            {
                double tempArea = ((double)dblProps[TeklaAttributes.AreaReportKey]);
                // With weight modification on, the hole area is subtracted from the reported area.
                // Volume is handled the same way below.
                struwalkerEntity.SetAttribute<AC.Shared.Utility.Area>(AreaAttributeKey, (AC.Shared.Utility.Area)((mModifyWeights) ? tempArea - holeAdjustedArea : tempArea));
            }
            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.VolumeReportKey))
            {
                double tempVolume = ((double)dblProps[TeklaAttributes.VolumeReportKey]);
                struwalkerEntity.SetAttribute<AC.Shared.Utility.Volume>(VolumeAttributeKey, (AC.Shared.Utility.Volume)((mModifyWeights) ? tempVolume - holeAdjustedVolume : tempVolume));
            }
            // Density falls back in order: the plate density key first, then the profile density
            // key, then 0. With 0 or a negative density no hole mass is removed from any weight,
            // although the density attribute is still written whenever doubles are available.
            double profileDensity = 0.0;
            if (dblAvailable)
            {
                if (dblProps.ContainsKey(TeklaAttributes.PlateDensity))
                {
                    profileDensity = ((double)dblProps[TeklaAttributes.PlateDensity]);
                }
                else if (dblProps.ContainsKey(TeklaAttributes.ProfileDensity))
                {
                    profileDensity = ((double)dblProps[TeklaAttributes.ProfileDensity]);
                }
                struwalkerEntity.SetAttribute<double>(DensityAttributeKey, profileDensity);
            }

            // Hole volume is divided by 10^9 to turn cubic millimetres into cubic metres. For
            // 2,000,000 mm³ this gives 0.002 m³; with a density of 7850 per cubic metre, 15.7 is
            // subtracted from the weight.
            double holeAdjustedVolumeInCubicMeters = holeAdjustedVolume / 1000000000.0;

            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.WeightReportKey))
            {
                // The weight is reduced for hole mass only for the "B" profile type, and other
                // parts keep the reported weight. Net weight below is reduced for every profile
                // type, and gross weight is never reduced.
                if (strAvailable && strProps.ContainsKey(TeklaAttributes.ProfileType) && strProps[TeklaAttributes.ProfileType].ToString() == "B")
                {
                    double tempWeight = ((double)dblProps[TeklaAttributes.WeightReportKey]);
                    if (profileDensity > 0.0 && mModifyWeights)
                    {
                        tempWeight = tempWeight - (profileDensity * holeAdjustedVolumeInCubicMeters);
                    }
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Mass>(WeightAttributeKey, (AC.Shared.Utility.Mass)tempWeight);
                }
                else
                {
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Mass>(WeightAttributeKey, (AC.Shared.Utility.Mass)((double)dblProps[TeklaAttributes.WeightReportKey]));
                }
            }

            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.NetWeightReportKey))
            {
                double tempWeight = ((double)dblProps[TeklaAttributes.NetWeightReportKey]);
                if (profileDensity > 0.0 && mModifyWeights)
                {
                    tempWeight = tempWeight - (profileDensity * holeAdjustedVolumeInCubicMeters);
                }
                struwalkerEntity.SetAttribute<AC.Shared.Utility.Mass>(NetWeightAttributeKey, (AC.Shared.Utility.Mass)tempWeight);
            }
            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.GrossWeightReportKey))
            {
                struwalkerEntity.SetAttribute< AC.Shared.Utility.Mass> (GrossWeightAttributeKey, (AC.Shared.Utility.Mass)((double)dblProps[TeklaAttributes.GrossWeightReportKey]));
            }

            // The centre of gravity is stored only when all three coordinates were reported; a
            // partial set is ignored.
            if (dblAvailable && dblProps.ContainsKey(TeklaAttributes.CogXReportKey) && dblProps.ContainsKey(TeklaAttributes.CogYReportKey) && dblProps.ContainsKey(TeklaAttributes.CogZReportKey))
            {
                double cogX = (double)dblProps[TeklaAttributes.CogXReportKey], cogY = (double)dblProps[TeklaAttributes.CogYReportKey], cogZ = (double)dblProps[TeklaAttributes.CogZReportKey];
                struwalkerEntity.SetAttribute<Vector3>(CentreOfGravityAttributeKey, new Vector3(cogX, cogY, cogZ));
            }

            TS.Model.Phase phase = new TS.Model.Phase();
            if (teklaPart.GetPhase(out phase))
            {
                // Phase number and name are written through the attribute definitions looked up by
                // name, not through SetAttribute.
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNumberAttributeKey)] = phase.PhaseNumber;
                struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(PhaseNameAttributeKey)] = phase.PhaseName;
            }

            // Only the first two centre-line points are used as start and end. A list with fewer
            // than two points would throw when indexed.
            ArrayList points = teklaPart.GetCenterLine(false);

            TS.Geometry3d.Point pStart = (TS.Geometry3d.Point)points[0];
            TS.Geometry3d.Point pEnd = (TS.Geometry3d.Point)points[1]; ;
            struwalkerEntity.SetAttribute<Vector3>(CenterLineStartPointAttributeKey, new Vector3(pStart.X, pStart.Y, pStart.Z));
            struwalkerEntity.SetAttribute<Vector3>(CenterLineEndPointAttributeKey, new Vector3(pEnd.X, pEnd.Y, pEnd.Z));

            // Only beams carry the start and end points and offsets; other part types get none of
            // these four attributes.
            if (teklaPart is TS.Model.Beam)
            {
                Beam bm = (Beam)teklaPart;
                struwalkerEntity.SetAttribute< Vector3>(StartPointAttributeKey, new Vector3(bm.StartPoint.X, bm.StartPoint.Y, bm.StartPoint.Z));
                struwalkerEntity.SetAttribute< Vector3>(EndPointAttributeKey, new Vector3(bm.EndPoint.X, bm.EndPoint.Y, bm.EndPoint.Z));

                struwalkerEntity.SetAttribute<Vector3>(StartOffsetAttributeKey, new Vector3(bm.StartPointOffset.Dx, bm.StartPointOffset.Dy, bm.StartPointOffset.Dz));
                struwalkerEntity.SetAttribute<Vector3>(EndOffsetAttributeKey, new Vector3(bm.EndPointOffset.Dx, bm.EndPointOffset.Dy, bm.EndPointOffset.Dz));
            }

            // Depth, plane and rotation are stored as the text of their values, and each offset is
            // stored as a double.
            struwalkerEntity.SetAttribute<string>(DepthAttributeKey, teklaPart.Position.Depth.ToString());
            struwalkerEntity.SetAttribute<double>(DepthOffsetAttributeKey, teklaPart.Position.DepthOffset);

            struwalkerEntity.SetAttribute<string>(PlaneAttributeKey, teklaPart.Position.Plane.ToString());
            struwalkerEntity.SetAttribute<double>(PlaneOffsetAttributeKey, teklaPart.Position.PlaneOffset);

            struwalkerEntity.SetAttribute<string>(RotationAttributeKey, teklaPart.Position.Rotation.ToString());
            struwalkerEntity.SetAttribute<double>(RotationOffsetAttributeKey, teklaPart.Position.RotationOffset);

            // A part with no assembly entity takes lot data from its own report properties.
            // Otherwise the lot number and name are copied from the assembly entity when that
            // entity has them, so parts match their assembly.
            if (struwalkerAssembly == null)
            {
                if (intAvailable && intProps.ContainsKey(TeklaAttributes.LotNumberReportKey))
                {
                    // The lot values from the report tables are stored as they are, without
                    // conversion to int or string.
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = intProps[TeklaAttributes.LotNumberReportKey];
                }
                if (strAvailable && strProps.ContainsKey(TeklaAttributes.LotNameReportKey))
                {
                    struwalkerEntity.Attributes[struwalkerEntity.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = strProps[TeklaAttributes.LotNameReportKey];
                }
            }
            else
            {
                int lotNumber = 0;
                // The lookups use the assembly's model for the attribute definitions, and the
                // values are written onto the part entity under those same definitions.
                if (struwalkerAssembly.GetAttribute<int>(struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey), ref lotNumber))
                {
                    struwalkerEntity.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNumberAttributeKey)] = lotNumber;
                }
                string lotName = null;
                if (struwalkerAssembly.GetAttribute<string>(struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey), ref lotName))
                {
                    struwalkerEntity.Attributes[struwalkerAssembly.ParentModel.GetAttributeDefinitionByName(LotNameAttributeKey)] = lotName;
                }
            }

            if (intAvailable && intProps.ContainsKey(TeklaAttributes.DrawingRevisionNumberReportKey))
            {
                // Revision number and revision text are stored as the raw report objects.
                struwalkerEntity.SetAttribute<object>(DrawingRevisionNumberAttributeKey, intProps[TeklaAttributes.DrawingRevisionNumberReportKey]);
            }
            if (strAvailable && strProps.ContainsKey(TeklaAttributes.DrawingRevisionReportKey))
            {
                struwalkerEntity.SetAttribute<object>(DrawingRevisionAttributeKey, strProps[TeklaAttributes.DrawingRevisionReportKey]);
            }
            if (intAvailable && intProps.ContainsKey(TeklaAttributes.DrawingRevisionDateReportKey))
            {
                // The report value counts seconds from UnixEpochTime, so 86400 gives one day after
                // it.
                struwalkerEntity.SetAttribute<DateTime>(DrawingRevisionDateAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)intProps[TeklaAttributes.DrawingRevisionDateReportKey]));
            }
            if (intAvailable && intProps.ContainsKey(TeklaAttributes.DrawingCreateDateReportKey))
            {

                // Creation, modification and issue dates use the same seconds-after-UnixEpochTime
                // conversion as the revision date, and the unboxing cast requires the stored value
                // to be an int.
                struwalkerEntity.SetAttribute<DateTime>(DrawingDateCreatedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)intProps[TeklaAttributes.DrawingCreateDateReportKey]));
            }
            if (intAvailable && intProps.ContainsKey(TeklaAttributes.DrawingModifyDateReportKey))
            {
                struwalkerEntity.SetAttribute<DateTime>(DrawingDateModifiedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)intProps[TeklaAttributes.DrawingModifyDateReportKey]));
            }
            if (intAvailable && intProps.ContainsKey(TeklaAttributes.DrawingIssueDateReportKey))
            {
                struwalkerEntity.SetAttribute<DateTime>(DrawingDateIssuedAttributeKey, UserAttributeLogic.UnixEpochTime.AddSeconds((int)intProps[TeklaAttributes.DrawingIssueDateReportKey]));
            }
        }

        /// <summary>
        /// Adds section dimensions to the entity according to the profile's shape, casting
        /// partProfile to the class for that shape. The Shape value and the actual object type must
        /// agree, or the cast throws. Shapes not listed here add nothing.
        /// </summary>
        private void ApplyProfileAttributes(Entity struwalkerEntity, AC.Applications.StruWalker.Controls.Profiles.Profile partProfile)
        {
            switch (partProfile.Shape)
            {
                case AC.Applications.StruWalker.Controls.Profiles.Profile.ShapeEnum.IShapeProfile:
                    AC.Applications.StruWalker.Controls.Profiles.IProfile wProfile = (AC.Applications.StruWalker.Controls.Profiles.IProfile)partProfile;
                    struwalkerEntity.SetAttribute<double>(ProfileFlangeSlopeAttributeKey, wProfile.FlangeSlope);
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileFlangeThicknessOneAttributeKey, (AC.Shared.Utility.Length)wProfile.FlangeThickness);
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusOneAttributeKey, wProfile.FilletRadius);
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusTwoAttributeKey, wProfile.FlangeEdgeRadius);
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileWebThicknessAttributeKey, (AC.Shared.Utility.Length)wProfile.WebThickness);
                    break;
                case AC.Applications.StruWalker.Controls.Profiles.Profile.ShapeEnum.CircularTube:
                    AC.Applications.StruWalker.Controls.Profiles.CHSProfile cProfile = (AC.Applications.StruWalker.Controls.Profiles.CHSProfile)partProfile;
                    // The diameter is twice the outer radius, so an outer radius of 50 gives 100;
                    // wall thickness is stored beside it.
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileDiameterAttributeKey, (AC.Shared.Utility.Length)(cProfile.OuterRadius * 2.0));
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileThicknessAttributeKey, (AC.Shared.Utility.Length)cProfile.Thickness);
                    break;

                case AC.Applications.StruWalker.Controls.Profiles.Profile.ShapeEnum.RectangularSection:
                    AC.Applications.StruWalker.Controls.Profiles.RHSProfile rProfile = (AC.Applications.StruWalker.Controls.Profiles.RHSProfile)partProfile;
                    // For rectangular tubes, the inner fillet radius is rounding radius one and
                    // the outer fillet radius is rounding radius two. Their single thickness uses
                    // the general thickness key.
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusOneAttributeKey, rProfile.InnerFilletRadius);
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusTwoAttributeKey, rProfile.OuterFilletRadius);
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileThicknessAttributeKey, (AC.Shared.Utility.Length)rProfile.Thickness);
                    break;
                case AC.Applications.StruWalker.Controls.Profiles.Profile.ShapeEnum.LShapeProfile:
                    AC.Applications.StruWalker.Controls.Profiles.LProfile lProfile = (AC.Applications.StruWalker.Controls.Profiles.LProfile)partProfile;
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusOneAttributeKey, lProfile.FilletRadius);
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusTwoAttributeKey, lProfile.EdgeRadius);
                    // An angle's single thickness goes under the web thickness key, not the
                    // general thickness key used for tubes.
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileWebThicknessAttributeKey, (AC.Shared.Utility.Length)lProfile.Thickness);
                    break;
                case AC.Applications.StruWalker.Controls.Profiles.Profile.ShapeEnum.TShapeProfile:
                    AC.Applications.StruWalker.Controls.Profiles.TProfile tProfile = (AC.Applications.StruWalker.Controls.Profiles.TProfile)partProfile;
                    struwalkerEntity.SetAttribute<double>(ProfileFlangeSlopeAttributeKey, tProfile.FlangeSlope);
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileFlangeThicknessOneAttributeKey, (AC.Shared.Utility.Length)tProfile.FlangeThickness);
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusOneAttributeKey, tProfile.FilletRadius);
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusTwoAttributeKey, tProfile.FlangeEdgeRadius);
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileWebThicknessAttributeKey, (AC.Shared.Utility.Length)tProfile.WebThickness);
                    break;
                case AC.Applications.StruWalker.Controls.Profiles.Profile.ShapeEnum.UShapeProfile:
                    AC.Applications.StruWalker.Controls.Profiles.UProfile uProfile = (AC.Applications.StruWalker.Controls.Profiles.UProfile)partProfile;
                    // U shapes use the edge radius as rounding radius two. Slopes and rounding
                    // radii are stored as plain doubles in every case, while thicknesses and the
                    // diameter are stored as Length values.
                    struwalkerEntity.SetAttribute<double>(ProfileFlangeSlopeAttributeKey, uProfile.FlangeSlope);
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileFlangeThicknessOneAttributeKey, (AC.Shared.Utility.Length)uProfile.FlangeThickness);
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusOneAttributeKey, uProfile.FilletRadius);
                    struwalkerEntity.SetAttribute<double>(ProfileRoundingRadiusTwoAttributeKey, uProfile.EdgeRadius);
                    struwalkerEntity.SetAttribute<AC.Shared.Utility.Length>(ProfileWebThicknessAttributeKey, (AC.Shared.Utility.Length)uProfile.WebThickness);
                    break;
            }


        }

    }


}
