/*
 * Limits picking to elements of one fixed category whose type parameter named by
 * GlobalParametersVG.VirtualGridSubComponentParameter equals
 * VirtualGridSubComponentParameterValue. Family instances must also stand alone, with no super
 * component and no subcomponents, while family symbols are checked on the type only. References
 * are never accepted, so only whole elements can be picked.
 */
namespace LanmeNo.Revit.Extentions.InsertElements.Diffusers
{
    using System;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Selection;
    using LanmeNo.ElementUtils;
    using LanmeNo.Global;
    using LanmeNo.Utilities.Extensions;
    #region
    using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
    #endregion
    public class DiffuserVirtualGridElementSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (element != null)
            {
                if (element.Category == null) return (false); // another safety
                if (element.Category.Id.IntOrLong() == -2000151L)
                {
                    if (element is FamilyInstance)
                    {
                        FamilyInstance fi = element as FamilyInstance;
                        var subComponents = SubComponentsUtils.GetSubComponents(fi);
                        // The subcomponent result must be null; an empty collection does not count
                        // as having none, so such an instance is rejected.
                        if ((fi != null) && (subComponents == null) && (fi.SuperComponent == null))
                        {
                            try
                            {
                                // For instances the parameter is read from the symbol, not the
                                // instance; any exception while reading it rejects the element.
                                if (ParameterUtilsAc.GetParameter(fi.Symbol, GlobalParametersVG.VirtualGridSubComponentParameter).AsString() == GlobalParametersVG.VirtualGridSubComponentParameterValue) return (true);
                            }
                            catch (Exception)
                            {

                            }
                            return (false);
                        }
                    }
                    else
                        if (element is FamilySymbol)
                    {
                        FamilySymbol fs = element as FamilySymbol;
                        try
                        {
                            if (ParameterUtilsAc.GetParameter(fs, GlobalParametersVG.VirtualGridSubComponentParameter).AsString() == GlobalParametersVG.VirtualGridSubComponentParameterValue) return (true);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    return (false);
                }
            }
            return (false);
        }
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
