/*
 * Narrows the connection-type choices offered by a multi-binding down to those that fit the
 * current configuration category, tool type and rule. Convert expects the full EnumerationMember
 * array in values[0], a category name in values[1] and optionally an SDRule in values[2]. It
 * copies the array into a list and removes entries through a fixed sequence of category and
 * tool-type checks. A StartAndEndFaces entry dropped at the start can be re-added for walls and
 * parts before the later filters run. If values[0] is not an EnumerationMember array, or any step
 * throws, Convert returns values[0] unchanged.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Wpf.Extensions.Enums;
using Autodesk.Revit.DB;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters
{
    public class ConnectionTypeConverter: IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] is EnumerationMember[] data)
                {
                    // By default every LT join is filtered out; the end-connection branch below
                    // may relax this to keep exactly one.
                    Predicate<ConnectionType> isDisallowed = x => x.IsLtJoins();

                    var configurationCategory = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[1].ToString());

                    if (configurationCategory == BuiltInCategory.OST_Walls)
                    {
                        // These relabelings assign Description on the member objects in the input
                        // array, so the new text stays on those objects after the call. If an
                        // entry is absent, FirstOrDefault yields null, the assignment throws, and
                        // the catch returns the original array.
                        data.Where(e=>(ConnectionType)e.Value == ConnectionType.Horizontal).FirstOrDefault().Description = Ac.Mui.Localization.GetString("labelInteriorExteriortVirtualIntersection");
                        data.Where(e => (ConnectionType)e.Value == ConnectionType.HorizontalConnections).FirstOrDefault().Description = Ac.Mui.Localization.GetString("labelIEConnections");
                        data.Where(e => (ConnectionType)e.Value == ConnectionType.HorizontalRealIntersection).FirstOrDefault().Description = Ac.Mui.Localization.GetString("labelInteriorExteriortRealIntersection");
                    }

                    if (configurationCategory.IsConfigurationOfCategoryIsAllowedToHaveEndConnections())
                    {
                        // For a category that allows end connections and maps to an LT join, only
                        // that join survives the later filter. If the category maps to none, the
                        // default predicate still removes all LT joins.
                        ConnectionType? allowedLtConnectionType = ConnectionTypeExtensions.GetLtJoinFromCategory(configurationCategory);
                        if (allowedLtConnectionType.HasValue)
                        {
                            isDisallowed = (ConnectionType x) => x.IsLtJoins() && x != allowedLtConnectionType.Value;
                        }
                    }

                    // Work on a copy so that removals never shrink the bound input array.
                    var user_allowed = data.ToList();
                    // StartAndEndFaces starts out excluded and only comes back through the
                    // smart-details wall/parts branch below.
                    user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.StartAndEndFaces);

                    if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                    {
                        user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.VerticalConnections);
                        user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.HorizontalConnections);
                        user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.VerticalParallelElementBelowAbove);
                        user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.HorizontalRealIntersection);
                        user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.StartEndVirtualIntersection);
                    }

                    if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                    {
                        if (configurationCategory == BuiltInCategory.OST_Walls ||
                            configurationCategory == BuiltInCategory.OST_Parts)
                        {

                            // Taken from data because user_allowed no longer holds it; it is
                            // appended, so it ends up last in the result.
                            var useStartEndFaces = data.Where(e => (ConnectionType)e.Value == ConnectionType.StartAndEndFaces).FirstOrDefault();

                            if (useStartEndFaces != null)
                            {
                                user_allowed.Add(useStartEndFaces);
                            }

                        }
                    }

                    // Runs after the re-add, so the LT-join rule also applies to the re-added
                    // entry.
                    user_allowed.RemoveAll(x => isDisallowed(((ConnectionType)x.Value)));

                    // Outside walls, parts and structural framing, face-based types are dropped,
                    // including a re-added StartAndEndFaces.
                    if (configurationCategory != BuiltInCategory.OST_Walls &&
                        configurationCategory != BuiltInCategory.OST_Parts &&
                        configurationCategory != BuiltInCategory.OST_StructuralFraming)
                    {
                        user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.TopAndBottomFaces);
                        user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.StartAndEndFaces);
                    }

                    if (configurationCategory != BuiltInCategory.OST_Floors)
                    {
                        user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.FloorPerimeter);
                    }

                    if (!SmartDetailSupportedCategories.IsFamilyBasedCategory(configurationCategory, true))
                    {
                        user_allowed.RemoveAll(x => ((ConnectionType)x.Value).IsOwnNestedConnection());
                    }

                    if (configurationCategory == BuiltInCategory.OST_Floors ||
                        configurationCategory == BuiltInCategory.OST_Roofs ||
                        configurationCategory == BuiltInCategory.OST_Parts ||
                        configurationCategory == BuiltInCategory.OST_StructuralFraming ||
                        configurationCategory == BuiltInCategory.OST_Walls ||
                        configurationCategory == BuiltInCategory.OST_StructuralColumns)
                    {
                        user_allowed.RemoveAll(x => ((ConnectionType)x.Value).IsNonIntersectionConnectionType());
                    }

                    // Structural columns use an allow-list: anything not named here is removed,
                    // and the enum value 0 is always kept.
                    if (configurationCategory == BuiltInCategory.OST_StructuralColumns)
                    {
                        user_allowed.RemoveAll(x => ((ConnectionType)x.Value) != ConnectionType.StrColumnToStrFramingJoins &&
                                                    ((ConnectionType)x.Value) != ConnectionType.HorizontalConnections &&
                                                    ((ConnectionType)x.Value) != ConnectionType.StartEndConnections &&
                                                    ((ConnectionType)x.Value) != ConnectionType.Horizontal &&
                                                    ((ConnectionType)x.Value) != ConnectionType.HorizontalRealIntersection &&
                                                    (int)((ConnectionType)x.Value) != 0 && 
                                                    ((ConnectionType)x.Value) != ConnectionType.VerticalConnections);
                    }

                    // Foundations keep vertical and horizontal connections, start/end connections,
                    // real horizontal intersections, every virtual intersection type and the value
                    // 0.
                    if (configurationCategory == BuiltInCategory.OST_StructuralFoundation)
                    {
                        user_allowed.RemoveAll(x => ((ConnectionType)x.Value) != ConnectionType.VerticalConnections &&
                                                    !((ConnectionType)x.Value).IsVirtualIntersectionType() &&
                                                    ((ConnectionType)x.Value) != ConnectionType.HorizontalConnections &&
                                                    ((ConnectionType)x.Value) != ConnectionType.StartEndConnections &&
                                                    ((ConnectionType)x.Value) != ConnectionType.HorizontalRealIntersection &&
                                                    (int)((ConnectionType)x.Value) != 0);
                    }


                    // The rule is an optional third binding value; without it, StartEndConnections
                    // is not filtered here.
                    if (values.Length > 2)
                    {
                        if (values[2] is SDRule rule)
                        {
                            if (!rule.IsEndPointRuleUI())
                            {
                                user_allowed.RemoveAll(x => (ConnectionType)x.Value == ConnectionType.StartEndConnections);
                            }
                        }
                    }

                    return user_allowed.ToArray();
                }
            }
            catch { }
            // Fallback for a non-array input or a swallowed exception: the unfiltered original.
            return values[0];
        }

        // No need to implement converting back on a one-way binding
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
