/*
 * Works out which elements belong in an assembly being created or updated, and whether an element
 * may take part in a gravity point calculation. GetAssemblyElementsForCreateUpdateAssembly starts
 * from the main elements and gathers their lowest-level subcomponents and hosted elements through
 * GetAllElementsForAssemblyFromElements, following the IncludeInAssemblyType mode. It then adds or
 * removes elements by category, wall kind, framing configuration and an exclusion parameter.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.IncludeInAssembly;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Utils.SmartAssemblySpecific
{
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

    public static class SmartAssemblyUtils
    {
        public static List<Element> GetAssemblyElementsForCreateUpdateAssembly(List<Element> mainElements, bool isT4rConfiguration,
                                                                               bool includeOpeningsToAssemblie, IncludeInAssemblyType includeIntoAssembly, ElementId currentAssemblieId = null,
            bool removeElementsAlreadyInAssemblie = true)
        {
            List<Element> elementsForAssemblie = new List<Element>();

            // An exception is swallowed, and the list as built up to that point is returned, which
            // may be empty or partial.
            try
            {
                List<Element> mainWallsList = new List<Element>();

                // Only the nested and hosted modes search from the main elements; for any other
                // mode an empty list is passed, so the search starts from no elements.
                if (includeIntoAssembly == IncludeInAssemblyType.NestedFamilies ||
                    includeIntoAssembly == IncludeInAssemblyType.HostedFamilies ||
                    includeIntoAssembly == IncludeInAssemblyType.NestedAndHostedFamilies)
                {
                    mainWallsList = mainElements;
                }

                elementsForAssemblie = GetAllElementsForAssemblyFromElements(mainWallsList, removeElementsAlreadyInAssemblie: removeElementsAlreadyInAssemblie,
                                                                             skipWindowsDoors: !includeOpeningsToAssemblie,
                                                                             includeIntoAssembly: includeIntoAssembly, currentAssemblieId: currentAssemblieId);

                // If any main element is a structural truss, every truss is dropped from the
                // gathered set and the main elements are not added. The curtain wall, framing and
                // exclusion-parameter steps below run only in the other branch.
                if (mainElements.Any(mainElement =>
                        LanmeNo.ElementUtils.CategoryUtils.IsElementOfCategory(mainElement, BuiltInCategory.OST_StructuralTruss)))
                {
                    elementsForAssemblie.RemoveAll(x => LanmeNo.ElementUtils.CategoryUtils.IsElementOfCategory(x, BuiltInCategory.OST_StructuralTruss));
                }
                else
                {
                    // Main elements go first in the list, but a main element that is a curtain
                    // wall is still removed by the next step.
                    elementsForAssemblie.InsertRange(0, mainElements);

                    elementsForAssemblie.RemoveAll(x => (LanmeNo.ElementUtils.CategoryUtils.IsElementOfCategory(x, BuiltInCategory.OST_Walls) &&
                                                         ((x as Wall)?.WallType?.Kind == WallKind.Curtain)));

                    foreach (var mainElement in mainElements)
                    {
                        // With the T4r configuration, each main wall also brings in the elements
                        // of its framing assembly.
                        if (CategoryUtils.IsElementOfCategory(mainElement, BuiltInCategory.OST_Walls) & isT4rConfiguration)
                        {
                            var elementsForAssemblieFramin = FrameAssemblyUtilities.GetAllFrameElementsAsInFramingAssembly(new FramingHost(mainElement), true, true);

                            elementsForAssemblie.AddRange(elementsForAssemblieFramin);
                        }
                    }

                    elementsForAssemblie.RemoveAll(element => ParameterUtilsAc
                        .GetParameterValueAsBooleanNotNullableInstanceOrType(element,
                            GLOBAL_PARAMETERS.EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE));
                }

                // Distinct drops entries gathered more than once, keeping the first occurrence of
                // each.
                elementsForAssemblie = elementsForAssemblie.Distinct().ToList();
            }
            catch
            {

            }

            return elementsForAssemblie;
        }

        /// <summary>
        /// With skipWindowsDoors, windows and doors are passed as categories to skip when gathering
        /// subcomponents. The subcomponents themselves are kept only in the two nested modes, and
        /// hosted elements of each subcomponent are added only in the two hosted modes.
        /// HostedFamilies alone therefore yields hosted elements without the subcomponents that
        /// host them.
        /// </summary>
        public static List<Element> GetAllElementsForAssemblyFromElements(List<Element> superComponents,
                                                                          bool skipParts = false, bool removeElementsAlreadyInAssemblie = true, bool skipWindowsDoors = true,
                                                                          IncludeInAssemblyType includeIntoAssembly = IncludeInAssemblyType.NestedAndHostedFamilies, ElementId currentAssemblieId = null)
        {
            List<Element> elementsForAssemblie = new List<Element>();

            BuiltInCategory[] allowedCategotiesToSkip = null;

            if (skipWindowsDoors)
            {
                allowedCategotiesToSkip = new[] { BuiltInCategory.OST_Windows, BuiltInCategory.OST_Doors };
            }

            // This call is outside the try, so an exception here reaches the caller.
            List<Element> allLowestLevelSubcomonents = SubComponentsUtils.GetAllLowestLevelSubcomonents(superComponents, allowedCategotiesToSkip);

            if (includeIntoAssembly == IncludeInAssemblyType.NestedAndHostedFamilies ||
                includeIntoAssembly == IncludeInAssemblyType.NestedFamilies)
            {
                elementsForAssemblie = new List<Element>(allLowestLevelSubcomonents);
            }

            try
            {
                if (includeIntoAssembly == IncludeInAssemblyType.NestedAndHostedFamilies ||
                    includeIntoAssembly == IncludeInAssemblyType.HostedFamilies)
                {
                    foreach (var allLowestLevelSubcomonent in allLowestLevelSubcomonents)
                    {
                        var hostedElements = HostUtils.GetHostedElements(allLowestLevelSubcomonent, ElementInfoCS.GetHostElement, skipParts, skipWindowsDoors);

                        elementsForAssemblie.AddRange(hostedElements);
                    }
                }

                // The flag passed is true for None, NestedFamilies and LeaveAsItIs, and false for
                // the two hosted modes.
                FrameAssemblyUtilities.GetRebarsFromPathAndArea(elementsForAssemblie, includeIntoAssembly == IncludeInAssemblyType.None
                                                                                      || includeIntoAssembly == IncludeInAssemblyType.NestedFamilies
                                                                                      || includeIntoAssembly == IncludeInAssemblyType.LeaveAsItIs);

                if (removeElementsAlreadyInAssemblie)
                {
                    // With a current assembly id, elements in no assembly or in that same assembly
                    // stay and those in any other assembly are dropped. For example, of three
                    // elements in no assembly, in the current one and in another, the first two
                    // stay. Without an id, only elements in no assembly remain.
                    if (currentAssemblieId != null)
                    {
                        elementsForAssemblie.RemoveAll(x =>
                            x.AssemblyInstanceId != ElementId.InvalidElementId && x.AssemblyInstanceId != currentAssemblieId);
                    }
                    else
                    {
                        elementsForAssemblie.RemoveAll(x => x.AssemblyInstanceId != ElementId.InvalidElementId);
                    }
                }
            }
            catch
            {

            }

            return elementsForAssemblie;
        }

        /// <summary>
        /// Returns false when either the BUILD_IN_PLACE parameter or the Exclude from GP parameter
        /// reads true on the instance or its type.
        /// </summary>
        public static bool IsElementAllowedForGravityPointCalculation(Element element)
        {
            return !ParameterUtilsAc.GetParameterValueInstaceOrTypeBooleanNotNulable(element, GLOBAL_PARAMETERS.BUILD_IN_PLACE)
                   && !ParameterUtilsAc.GetParameterValueInstaceOrTypeBooleanNotNulable(element, "Exclude from GP");
        }
    }
}
