/*
 * Builds the predicate that decides whether an element should be left untagged, based on a "Tag
 * Element" Yes/No parameter.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions.Tags
{
    public class DoNotTagElementsWitSpecialParameters
    {
        public static Predicate<Element> GetSkipElementTaggingPredicate()
        {
            // In the framing tool, no element is ever skipped.
            if (GLOBAL_PARAMETERS.IsFramingTool)
            {
                return e =>
                {
                    return false;
                };
            }
            return e =>
            {
                        // The element is skipped only when its instance or type has a Yes/No "Tag
                        // Element" parameter whose value is not 1. A missing parameter, or one of
                        // another type, lets the element be tagged.
                        var parameter = ParameterUtilsAc.GetParameter_InstanceOrType(e, "Tag Element");
                        if (parameter != null && parameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo )
                        {
                            if(parameter.AsInteger() != 1)
                                return true;
                        }

                        return false;
            };
        }
    }
}
