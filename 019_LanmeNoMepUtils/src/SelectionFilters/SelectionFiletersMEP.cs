/*
 * Selection filter for pipes flagged by a boolean "Range Pipe" parameter. AllowElement first
 * applies the inherited category filter and then requires the flag; any exception becomes a
 * rejection. AdditionalCheck is a separate static test for the elbow rule and AllowElement does
 * not call it, so the rule applies only where a caller runs it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using LanmeNo.Geometry;
using System;
using LanmeNo.ElementUtils;
using ElementCategoryFilter = LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter;

namespace LanmeNo.MepUtils.SelectionFilters
{
    public class SelectionFiletersMEP
    {
        public SelectionFiletersMEP()
        {
        }

        /// <summary>
        /// Filter is made for Architect Template which use createion with RangePipe instead of Pipe. This is selection filter for that purpose
        /// </summary>
        /// <Rules>
        /// Range Pipe cannot be selected if the connected to an elbow where one of the connected pipes is not Range Pipe
        /// </Rules>
        public class RangePipeFilter : ElementCategoryFilter
        {
            /// <summary>
            /// Passes the categories and the instance flag to the base filter, with null as its
            /// third argument.
            /// </summary>
            public RangePipeFilter(BuiltInCategory[] allowedCategories, bool chekForInstance = false) : base(allowedCategories, chekForInstance, null)
            {

            }

            /// <summary>
            /// Both conditions must hold; a missing parameter or a failing read ends in false.
            /// </summary>
            public override bool AllowElement(Element element)
            {
                try
                {
                    if (base.AllowElement(element))
                    {
                        if(element.GetParameterValueAsBooleanNotNullable("Range Pipe"))
                            return true;
                    }
                }
                catch (Exception)
                {
                }

                return false;
            }

            /// <summary>
            /// Additinal check for valid selection. Check that all pipes that are connected to Elbo  are Ranga Pipe
            /// </summary>
            /// <param name="element"></param>
            /// <returns></returns>
            public static bool AdditionalCheck(Element element)
            {
                try
                {
                    // Only pipes can pass.
                    if (!(element is Pipe))
                        return false;

                    // For each element connected to the pipe that is an elbow, every element
                    // connected to that elbow must be a pipe with the flag set; any other element,
                    // such as a fitting, rejects the selection. A pipe with no elbows passes.
                    var elements = ConnectorUtils.GetConnectedElements(element);
                    foreach (var item in elements)
                    {
                        // An error on one neighbour only skips that neighbour; an error outside
                        // the loop returns false.
                        try
                        {
                            var fi = item as FamilyInstance;
                            if (fi != null)
                            {
                                if (fi.Symbol.GetPartType() == PartType.Elbow)
                                {
                                    var elementsOnElbow = ConnectorUtils.GetConnectedElements(fi);
                                    foreach (var elementOnElbow in elementsOnElbow)
                                    {
                                        if (!IsRangePipe(elementOnElbow as Pipe))
                                        {
                                            return false;
                                        }
                                    }

                                }
                            }
                        }
                        catch 
                        {
                        }
                    }

                    return true;
                }
                catch (Exception)
                {
                }

                return false;
            }

            /// <summary>
            /// Null, including a non-pipe passed through an as cast, counts as not flagged.
            /// </summary>
            public static bool IsRangePipe(Pipe pipe)
            {
                try
                {
                    if (pipe == null)
                        return false;

                    return pipe.GetParameterValueAsBooleanNotNullable("Range Pipe");
                }
                catch (Exception)
                {
                }

                return false;
            }
        }
    }
}
