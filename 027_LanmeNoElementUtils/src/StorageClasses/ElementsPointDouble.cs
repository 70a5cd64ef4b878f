/*
 * Groups a point, a list of elements and a numeric value, and derives a weight from that value.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.UnitUtilities;
using System.Collections.Generic;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class ElementsPointDouble
    {
        public List<Autodesk.Revit.DB.Element> Elements;

        public Autodesk.Revit.DB.XYZ Point;

        public double Value;

        public ElementsPointDouble() { }

        public ElementsPointDouble(Autodesk.Revit.DB.XYZ point, List<Autodesk.Revit.DB.Element> elements,double value)
        {
            Point = point;
            Elements = elements;
            Value = value;
        }

        /// <summary>
        /// Масса элемента.
        /// </summary>
        public double GetWeight()
        {
            // Value is read as a percentage: 250 becomes 2.5, which is then converted as
            // kilonewtons into internal units.
            return MyUnit.ConvertToInternalUnitsKilonewtons(Value * 0.01);//[%]!!!
        }
    }
}
