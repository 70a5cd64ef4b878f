/*
 * Pairs an element with the ParameterInfo entries gathered for it, and searches lists of these
 * pairs for a parameter by name. The static checks skip pairs with no element or no parameters,
 * and they inspect only the first parameter carrying the requested name. They then test its
 * storage type, its material spec, or whether MyUnit treats its spec as a family type. Exceptions
 * inside the searches are caught, and the result is false or null.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions.StorageClasses
{
    public class ElementAndParameterInfoList
    {
        public Element Element;
        /// <summary>
        /// Starts empty rather than null, but the two-argument constructor can replace it with
        /// null.
        /// </summary>
        public List<ParameterInfo> ParameterInfoList = new List<ParameterInfo>();

        public ElementAndParameterInfoList()
        {
        }

        public ElementAndParameterInfoList(Element e, List<ParameterInfo> parameterInfoList)
        {
            Element = e;
            ParameterInfoList = parameterInfoList;
        }

        /// <summary>
        /// Returns true as soon as any pair's first parameter with this name has ElementId storage.
        /// A null list throws inside the try, and the method returns false.
        /// </summary>
        public static bool CheckIfListContainsElementIdParameterStorageType(List<ElementAndParameterInfoList> selectedElements,
            string parameterName)
        {
            bool elementIdParameterFound = false;

            try
            {
                foreach (var element in selectedElements)
                {
                    if (element.Element == null || element.ParameterInfoList == null ||
                        element.ParameterInfoList.Count <= 0) continue;

                    // Any confirms the name exists before FirstOrDefault picks the first match. If
                    // a name appears twice, only that first entry is tested.
                    if (!element.ParameterInfoList.Any(x => x.Name == parameterName)) continue;

                    var dParameter = element.ParameterInfoList.Where(pIQ => pIQ.Name == parameterName).FirstOrDefault();

                    if (dParameter != null && dParameter.StorageType == StorageType.ElementId)
                    {
                        elementIdParameterFound = true;

                        break; // we dont need to navigate it futher
                    }
                }
            }
            catch
            {
                //if it fails at least continue on  
            }

            return elementIdParameterFound;
        }

        /// <summary>
        /// Searches pairs in list order and returns the first match, so an earlier element wins. A
        /// null or empty list gives null.
        /// </summary>
        public static ParameterInfo GetParameterFromList(List<ElementAndParameterInfoList> elements, string parameterName, StorageType storageType = StorageType.None)
        {
            if (elements != null && elements.Count > 0)
            {
                foreach (var element in elements)
                {
                    ParameterInfo returnValue = element.GetParameterFromList(parameterName, storageType);
                    if (returnValue != null) return returnValue;
                }
            }

            return null;
        }

        /// <summary>
        /// StorageType.None means "any storage type", so only the name is compared. For example,
        /// the name Width with ElementId would skip a Width entry stored as Double. A null
        /// ParameterInfoList throws inside the try, and the method returns null.
        /// </summary>
        public ParameterInfo GetParameterFromList(string parameterName,
            StorageType storageType = StorageType.None)
        {
            ParameterInfo parameter = null;

            try
            {
                if (storageType == StorageType.None)
                {
                    parameter = ParameterInfoList.Where(pIQ => pIQ.Name == parameterName).FirstOrDefault();
                }
                else
                {
                    parameter = ParameterInfoList.Where(pIQ => pIQ.Name == parameterName && pIQ.StorageType == storageType)
                        .FirstOrDefault();
                }


            }
            catch
            {
            }

            return parameter;
        }

        /// <summary>
        /// Both conditions must hold: ElementId storage and a spec equal to
        /// SpecTypeId.Reference.Material. An ElementId parameter of any other spec does not count.
        /// </summary>
        public static bool CheckIfListContainsMaterialTypeParameter(List<ElementAndParameterInfoList> elementsAndParameters,
            string parameterName)
        {
            try
            {
                foreach (var element in elementsAndParameters)
                {
                    if (element.Element == null || element.ParameterInfoList == null ||
                        element.ParameterInfoList.Count <= 0) continue;

                    if (!element.ParameterInfoList.Any(x => x.Name == parameterName)) continue;

                    var dParameter = element.ParameterInfoList.Where(pIQ => pIQ.Name == parameterName).FirstOrDefault();

                    if (dParameter != null && dParameter.StorageType == StorageType.ElementId &&
                        dParameter.ParameterType == SpecTypeId.Reference.Material)
                    {
                        return true; // we dont need to navigate it futher
                    }
                }
            }
            catch
            {
                //if it fails at least continue on  
            }

            return false;
        }

        /// <summary>
        /// A null list or a blank name returns false without scanning. Unlike the other checks,
        /// storage type is not tested here; only MyUnit.IsFamilyTypeForgeId decides on the
        /// parameter's spec.
        /// </summary>
        public static bool CheckIfListContainsFamilyTypeParameterType(List<ElementAndParameterInfoList> elementsAndParameters,
            string parameterName)
        {
            try
            {
                if (elementsAndParameters != null && !string.IsNullOrWhiteSpace(parameterName))
                {
                    foreach (var element in elementsAndParameters)
                    {
                        if (element.Element == null || element.ParameterInfoList == null ||
                            element.ParameterInfoList.Count <= 0) continue;

                        if (!element.ParameterInfoList.Any(x => x.Name == parameterName)) continue;

                        var dParameter = element.ParameterInfoList
                            .Where(pIQ => pIQ.Name == parameterName).FirstOrDefault();

                        if (dParameter != null && MyUnit.IsFamilyTypeForgeId(dParameter.ParameterType))
                        {
                            return true; // we found what we were looking for
                        }
                    }
                }
            }
            catch
            {
                //if it fails at least continue on
            }

            return false;
        }
    }
}
