/*
 * Classifies a grid family type as Supply, Return or Sprinkler by comparing type parameter strings
 * with the values held in GlobalParametersVG, with Return as the fallback for anything unmatched
 * and for a null type.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Global;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    public static class VirtualGridTypeUtilities
    {
        /// <summary>
        /// Returns vgSubcomponent Grid type  by VirtualGridClassificationType parameter
        /// </summary>
        /// <param name="gridFs"></param>
        /// <returns></returns>

        public static VirtualGridType GetGridType(FamilySymbol gridFs)   // fixed for old version when VirtualSubComponent parameter was used to set up if its supply or return or
        {
            if (gridFs != null)
            {
                // Each check sits in its own try, so an exception while reading one parameter does
                // not skip the later checks; the classification parameter is read once for each
                // expected value.
                try
                {
                    var vgParam = ParameterUtilsAc.GetParameter(gridFs, GlobalParametersVG.VirtualGridClassificationTypeParameter);
                    if (vgParam != null && vgParam.AsString() == GlobalParametersVG.VirtualGridSubComponentParameterValueSupply)
                    {
                        return VirtualGridType.Supply;
                    }
                }
                catch { }
                try
                {
                    var vgParam = ParameterUtilsAc.GetParameter(gridFs, GlobalParametersVG.VirtualGridClassificationTypeParameter);
                    if (vgParam != null && vgParam.AsString() == GlobalParametersVG.VirtualGridSubComponentParameterValueReturn)
                    {
                        return VirtualGridType.Return;
                    }
                }
                catch { }
                // This parameter is consulted only when the classification parameter matched
                // neither supply nor return, so a type carrying both parameters gets its
                // classification value.
                try          // next is from old version of vg
                {
                    var vgParam = ParameterUtilsAc.GetParameter(gridFs, GlobalParametersVG.VirtualGridSubComponentParameter);
                    if (vgParam != null && vgParam.AsString() == GlobalParametersVG.VirtualGridSubComponentParameterValueSprinkler)
                    {
                        return VirtualGridType.Sprinkler;
                    }
                }
                catch { }  //if vg is not 'sprinkler' from old version it will be return just as sprinkle already binded to it this doesnt matter
            }
            // Reached for a null type, for unmatched values and when every read threw, so this
            // method only ever yields one of the three values.
            return VirtualGridType.Return;
        }
    }
}
