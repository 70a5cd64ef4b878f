/*
 * Admits family instances whose family name contains "rafter" in any letter case, anywhere in the
 * name and not only at its start.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class IsRafterByNameStart : IFilter<Element>
    {
        public string Guid { get; set; }
        public string Name { get; set; }

        public bool Belongs(Element item)
        {
            try
            {
                // A null symbol or null family name throws here and is caught, which gives false.
                return item is FamilyInstance && (item as FamilyInstance).Symbol.FamilyName.ToLower().Contains("rafter");
            }
            catch { }

            return false;
        }

        public void Reset()
        {
        }
    }
}
