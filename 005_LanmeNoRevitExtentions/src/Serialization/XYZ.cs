namespace LanmeNo.Revit.Extentions.Serialization
{
    /// <summary>
    /// A point or vector that XmlSerializer can write (the Revit XYZ has no parameterless
    /// constructor and no settable coordinates); VirtualGridInfo keeps its origin and axes in it.
    /// </summary>
    public class XYZ
    {
        public double X;
        public double Y;
        public double Z;

        public XYZ() { }

        public XYZ(Autodesk.Revit.DB.XYZ xyz)
        {
            X = xyz.X;
            Y = xyz.Y;
            Z = xyz.Z;
        }

        public Autodesk.Revit.DB.XYZ GetXYZ()
        {
            return new Autodesk.Revit.DB.XYZ(X, Y, Z);
        }
    }
}
