/*
 * Defines which tool the smart-details code runs as, and the Revit category lists that follow from
 * that choice. SmartDetailsGlobalSettings holds process-wide static state: the tool type, a
 * face-check flag and an editable list of extra point-based categories. That list is merged into
 * the connection, intersection and search sets. The Get methods build a new list or set on each
 * call, so editing a result leaves the shared state alone, but editing
 * AdditionalPointBasedConnetionCategories changes every later result.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Geometry;
using Ac.Mui;
using LanmeNo.ElementUtils.ExtensionMethods;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public enum SmartDetailsToolType
    {
        MepHangers = 0,
        SmartDetails = 1,
    }

    public static class SmartDetailsToolTypeExtensions
    {
        public static bool IsMepHanges(this SmartDetailsToolType enu)
        {
            return enu == SmartDetailsToolType.MepHangers;
        }

        public static bool IsSmartDetails(this SmartDetailsToolType enu)
        {
            return enu == SmartDetailsToolType.SmartDetails;
        }
    }

    public static class SmartDetailsGlobalSettings
    {
        /// <summary>
        /// Defaults to MepHangers. GetSmartDetailsConnectionCategories reads it on every call, so
        /// changing it switches the returned categories at once.
        /// </summary>
        public static SmartDetailsToolType SmartDetailsToolType = SmartDetailsToolType.MepHangers;

        //this is a flag that enables using faces from adjacent objects (Connect To) with intesecting line, in the connection factories
        public static bool EnableConnectToCheckingWithIntersectingFaces = true;

        /// <summary>
        /// Public and mutable. Both category getters,
        /// GetAllowedPointBasedElementsInConnectionIntersectionSearch and
        /// IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase all read it.
        /// </summary>
        public static List<BuiltInCategory> AdditionalPointBasedConnetionCategories = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_StructConnections, BuiltInCategory.OST_ElectricalFixtures,
            BuiltInCategory.OST_LightingFixtures, BuiltInCategory.OST_PlumbingFixtures, BuiltInCategory.OST_ConduitFitting
        };


        /// <summary>
        /// Only the localized generic-model name is swapped for the line-based label; any other
        /// folder name comes back unchanged.
        /// </summary>
        public static string ConvertFromRepositoryFolderNameToCategoryDisplayName(this string repositoryFolder)
        {
            if (repositoryFolder == Localization.GetString("globalCaptionGenericModel")) // on UI we want to display "Line based Generic Model" instead of "Generic Model"
            {
                return Localization.GetString("globalCaptionLineBasedGenericModel");
            }

            return repositoryFolder;
        }

        /// <summary>
        /// The line-based label maps back to the generic-model name. Any other name is resolved to
        /// a built-in category and then back to that category's name.
        /// </summary>
        public static string ConvertFromCategoryDisplayNameToRepositoryFolderName(string categoryDisplayName)
        {
            if (categoryDisplayName == Localization.GetString("globalCaptionLineBasedGenericModel")) // on UI we want to display "Line based Generic Model" instead of "Generic Model"
            {
                return Localization.GetString("globalCaptionGenericModel");
            }

            return SmartDetailSupportedCategories.GetCategoryNameFromBuiltInCategory(SmartDetailSupportedCategories.GetBuiltInCategoryFromName(categoryDisplayName));
        }

        public static bool FindConnectionsAllowPointBasedStrConnections()
        {
            return true;
        }

        /// <summary>
        /// Example: the six fixed ids plus the five default extra categories give ten entries,
        /// because OST_StructConnections is in both and the set keeps one copy. Ids are stored as
        /// long values.
        /// </summary>
        public static HashSet<long> GetAllowedPointBasedElementsInConnectionIntersectionSearch()
        {
            var hashSet = new HashSet<long>
                {(long)BuiltInCategory.OST_StructuralColumns, (long)BuiltInCategory.OST_StructuralFraming,
                    (long) BuiltInCategory.OST_StructConnections, 
                    (long) BuiltInCategory.OST_Floors, 
                    (long) BuiltInCategory.OST_Roofs,
                    (long)BuiltInCategory.OST_MechanicalEquipment };
            AdditionalPointBasedConnetionCategories.ForEach(x => hashSet.Add((long)x));
            return hashSet;
        }

        /// <summary>
        /// True only for elements in the extra categories, structural framing or mechanical
        /// equipment for which GetLocationPointPoint returns a point.
        /// </summary>
        public static bool IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(Element element)
        {
            var bic = element.Category.GetBuiltInCategory();
            return (AdditionalPointBasedConnetionCategories.Any(x => x == bic) || bic == BuiltInCategory.OST_StructuralFraming || bic == BuiltInCategory.OST_MechanicalEquipment)
                    && element.GetLocationPointPoint() != null;
        }

        /// <summary>
        /// With the defaults, MepHangers mode gives 11 entries: five host categories, the five
        /// extras and mechanical equipment. SmartDetails mode gives 15: ten categories plus the
        /// five extras. The result is a list, so an extra category that is already present is
        /// repeated.
        /// </summary>
        public static List<BuiltInCategory> GetSmartDetailsConnectionCategories()
        {
            List<BuiltInCategory> cats = null;
            if (SmartDetailsToolType.IsMepHanges())
            {
                cats = new List<BuiltInCategory>
                    {BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs,
                        BuiltInCategory.OST_Walls, BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_StructuralColumns, };
            }
            else
            {
                cats = new List<BuiltInCategory>
                    {BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_PipeCurves, 
                        BuiltInCategory.OST_DuctCurves, 
                        BuiltInCategory.OST_CableTray, 
                        BuiltInCategory.OST_StructuralColumns, BuiltInCategory.OST_Conduit, BuiltInCategory.OST_Floors,
                        BuiltInCategory.OST_Roofs, BuiltInCategory.OST_Walls,
                        BuiltInCategory.OST_Parts};
            }

            if (FindConnectionsAllowPointBasedStrConnections())
            {
                cats.AddRange(AdditionalPointBasedConnetionCategories);
            }

            if (SmartDetailsToolType.IsMepHanges())
            {
                cats.Add(BuiltInCategory.OST_MechanicalEquipment);
            }

            return cats;

        }

        /// <summary>
        /// Structural framing plus the extra categories, which is six entries with the defaults.
        /// </summary>
        public static List<BuiltInCategory> GetSmartDetailsIntersectionCategories()
        {
            var cats = new List<BuiltInCategory> { BuiltInCategory.OST_StructuralFraming };
            if (FindConnectionsAllowPointBasedStrConnections())
            {
                cats.AddRange(AdditionalPointBasedConnetionCategories);
            }

            return cats;
        }

        /// <summary>
        /// Holds the four linear MEP run categories: ducts, pipes, cable trays and conduits.
        /// </summary>
        public static List<BuiltInCategory> GetSmartDetailsCategoriesForSplit()
        {
            return new List<BuiltInCategory>
                {BuiltInCategory.OST_DuctCurves, BuiltInCategory.OST_PipeCurves, BuiltInCategory.OST_CableTray,
                    BuiltInCategory.OST_Conduit,};
        }

        /// <summary>
        /// A null category id compares as null against both values and gives false.
        /// </summary>
        internal static bool IsFamilyInstanceCategorie(ElementId categoryId)
        {
            return categoryId?.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming ||
                   categoryId?.IntOrLong() == (long)BuiltInCategory.OST_StructConnections;
        }
    }
}
