/*
 * Builds section-profile objects for Tekla parts from the profile catalog and caches them by the
 * part's profile string. GetPartProfile looks up the catalog entry and picks a profile class by
 * catalog type: hot-rolled I, U or C, T, L, P tubes and hot-rolled PD pipes. It copies dimensions
 * read by parameter symbol through the GetValue extension. Other types give null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using AC.Applications.StruWalker.Controls.Profiles;
using Profile = AC.Applications.StruWalker.Controls.Profiles.Profile;

namespace BIMReview
{
    internal class ProfileData
    {
        /// <summary>
        /// Keyed by the part's ProfileString; GetPartProfile adds each profile it builds and
        /// returns the stored one on later calls.
        /// </summary>
        internal Dictionary<string, Profile> Cache;

        internal ProfileData()
        {
            this.Cache = new Dictionary<string, Profile>();
        }

        /// <summary>
        /// A cache hit returns the stored profile even when profileName differs, because
        /// profileName only names new profiles. Null results are not cached, so unsupported
        /// profiles repeat the catalog lookup on every call.
        /// </summary>
        internal Profile GetPartProfile(Part part, string profileName = null)
        {
            // Search our cache first, and if we have it, return it.
            Profile profile = null;
            if (this.Cache.TryGetValue(part.Profile.ProfileString, out profile))
            {
                return profile;
            }

            // Otherwise, go ahead and create the Profile instance and add it to the Cache
            if (string.IsNullOrWhiteSpace(profileName))
            {
                // With no name given, the profile string converted to current units becomes the
                // name.
                Tekla.Structures.Dialog.ProfileConversion.ConvertToCurrentUnits(part.Profile.ProfileString, ref profileName);
            }

            // Go get the part profile
            Tekla.Structures.Catalogs.LibraryProfileItem profileItem = new Tekla.Structures.Catalogs.LibraryProfileItem();
            profileItem.Select(part.Profile.ProfileString);

            // Now look up the profile definition
            switch (profileItem.ProfileItemType)
            {
                case Tekla.Structures.Catalogs.ProfileItem.ProfileItemTypeEnum.PROFILE_I:
                    {
                        if (profileItem.ProfileItemSubType == Tekla.Structures.Catalogs.ProfileItem.ProfileItemSubTypeEnum.PROFILE_I_HOT_ROLLED)
                        {
                            IProfile iProfile = new IProfile(profileName);
                            iProfile.Width = profileItem.GetValue("b");
                            iProfile.Depth = profileItem.GetValue("h");
                            iProfile.WebThickness = profileItem.GetValue("s");
                            iProfile.FlangeThickness = profileItem.GetValue("t");
                            iProfile.FilletRadius = profileItem.GetValue("r1");
                            iProfile.FlangeEdgeRadius = profileItem.GetValue("r2");
                            iProfile.FlangeSlope = profileItem.GetValue("fs");

                            this.Cache.Add(part.Profile.ProfileString, iProfile);
                            return iProfile;
                        }
                        break;
                    }
                // U and C profiles share one builder and the same parameter symbols.
                case Tekla.Structures.Catalogs.ProfileItem.ProfileItemTypeEnum.PROFILE_U:
                case Tekla.Structures.Catalogs.ProfileItem.ProfileItemTypeEnum.PROFILE_C:
                    {
                        UProfile uProfile = new UProfile(profileName);
                        uProfile.FlangeWidth = profileItem.GetValue("b");
                        uProfile.Depth = profileItem.GetValue("h");
                        uProfile.WebThickness = profileItem.GetValue("s");
                        uProfile.FlangeThickness = profileItem.GetValue("t");
                        uProfile.FilletRadius = profileItem.GetValue("r1");
                        uProfile.EdgeRadius = profileItem.GetValue("r2");
                        uProfile.FlangeSlope = profileItem.GetValue("fs");

                        this.Cache.Add(part.Profile.ProfileString, uProfile);
                        return uProfile;
                    }
                case Tekla.Structures.Catalogs.ProfileItem.ProfileItemTypeEnum.PROFILE_T:
                    {
                        TProfile tProfile = new TProfile(profileName);
                        tProfile.Depth = profileItem.GetValue("h");
                        tProfile.FlangeWidth = profileItem.GetValue("b");
                        tProfile.WebThickness = profileItem.GetValue("s");
                        tProfile.FlangeThickness = profileItem.GetValue("t");
                        tProfile.FilletRadius = profileItem.GetValue("r1");
                        tProfile.FlangeEdgeRadius = profileItem.GetValue("r2");
                        tProfile.FlangeSlope = profileItem.GetValue("fs");

                        this.Cache.Add(part.Profile.ProfileString, tProfile);
                        return tProfile;
                    }
                case Tekla.Structures.Catalogs.ProfileItem.ProfileItemTypeEnum.PROFILE_L:
                    {
                        LProfile lProfile = new LProfile(profileName);
                        lProfile.Depth = profileItem.GetValue("h");
                        lProfile.Width = profileItem.GetValue("b");
                        // This case reads thickness from t1, where the other builders read t.
                        lProfile.Thickness = profileItem.GetValue("t1");
                        lProfile.FilletRadius = profileItem.GetValue("r1");
                        lProfile.EdgeRadius = profileItem.GetValue("r2");

                        this.Cache.Add(part.Profile.ProfileString, lProfile);
                        return lProfile;
                    }
                case Tekla.Structures.Catalogs.ProfileItem.ProfileItemTypeEnum.PROFILE_P:
                    {
                        RHSProfile tubeProfile = new RHSProfile(profileName);
                        tubeProfile.Height = profileItem.GetValue("h");
                        tubeProfile.Width = profileItem.GetValue("b");
                        // A missing b reads as 0 through GetValue, and the tube is then treated as
                        // square. Example: h 100 with no b gives width 100.
                        if (tubeProfile.Width == 0) tubeProfile.Width = tubeProfile.Height;
                        tubeProfile.Thickness = profileItem.GetValue("t");
                        tubeProfile.OuterFilletRadius = profileItem.GetValue("r");
                        // Outer radius less wall thickness, floored at zero. Example: r 10 and t 6
                        // give 4, while r 4 and t 6 give 0 rather than -2.
                        tubeProfile.InnerFilletRadius = Math.Max(tubeProfile.OuterFilletRadius - tubeProfile.Thickness, 0D);

                        this.Cache.Add(part.Profile.ProfileString, tubeProfile);
                        return tubeProfile;
                    }
                case Tekla.Structures.Catalogs.ProfileItem.ProfileItemTypeEnum.PROFILE_PD:
                    {
                        if (profileItem.ProfileItemSubType == Tekla.Structures.Catalogs.ProfileItem.ProfileItemSubTypeEnum.PROFILE_PD_HOT_ROLLED)
                        {
                            CHSProfile pipeProfile = new CHSProfile(profileName);
                            // The catalog gives the diameter d; the radius is half of it, so d
                            // 168.3 gives 84.15.
                            pipeProfile.OuterRadius = 0.5 * profileItem.GetValue("d"); ;
                            pipeProfile.Thickness = profileItem.GetValue("t");

                            this.Cache.Add(part.Profile.ProfileString, pipeProfile);
                            return pipeProfile;
                        }
                        break;
                    }
            }

            return null;
        }
    }

    static class LibraryProfileItemEx
    {
        /// <summary>
        /// Linear search over the item's parameters by exact, case-sensitive symbol. The first
        /// match wins, and a missing symbol returns 0, which callers cannot tell apart from a real
        /// zero.
        /// </summary>
        internal static double GetValue(this Tekla.Structures.Catalogs.LibraryProfileItem profileItem, string parameterName)
        {
            foreach (Tekla.Structures.Catalogs.ProfileItemParameter param in profileItem.aProfileItemParameters)
            {
                if (param.Symbol == parameterName)
                {
                    return param.Value;
                }
            }
            return 0;
        }
    }
}
