/*
 * Holds X, Y and Z coordinates with a string GUID in settable properties.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class ElementGravityPoint
    {
        public ElementGravityPoint()       
        {}
        public string InsertedGravityPointGuid { get; set; }
        public double Xvalue { get; set; }
        public double Yvalue { get; set; }
        public double Zvalue { get; set; }
    }
}
