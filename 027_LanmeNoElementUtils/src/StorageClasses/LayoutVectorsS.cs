/*
 * Stores three layout vectors as XYZPoint values. The parameterless constructor leaves all three
 * null; the other constructor wraps each given XYZ.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.StorageClasses
{
   public class LayoutVectorsS
    {
        public XYZPoint LRV { get; set; }

        public XYZPoint BTV { get; set; }

        public XYZPoint NV { get; set; }


        public LayoutVectorsS()
        {

        }

        public LayoutVectorsS(XYZ lr, XYZ bt, XYZ n)
        {
            LRV = new XYZPoint(lr);
            BTV = new XYZPoint(bt);
            NV = new XYZPoint(n);
        }
    }
}
