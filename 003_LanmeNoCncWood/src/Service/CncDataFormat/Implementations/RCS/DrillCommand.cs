/*
 * Carries the start length, centerline position and diameter of one drilling operation as plain
 * public fields with no checks or behaviour.
 */
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.RCS;
using System.Linq;

namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.RCS
{
    /// <summary>
    /// With no XmlElement attributes, XmlSerializer would name each element after its field.
    /// </summary>
    public class DrillCommand
    {
        //Drill path start from the left
        public double fdtLeftDrillLength;
        //Drill centerline position from the start of the element in plan
        public double fdtDrillCenterline;
        //Drill diameter
        public double fdtDrillDiameter;
    }
}
