namespace LanmeNo.Revit.Extentions.Serialization
{
    /// <summary>
    /// A point that XmlSerializer can write, as the curtain wall records keep their points (the same as the
    /// serializable XYZ beside it, under the name those records use).
    /// </summary>
    public class PelreLiaCutPoint : XYZ
    {
        public PelreLiaCutPoint() { }

        public PelreLiaCutPoint(Autodesk.Revit.DB.XYZ xyz) : base(xyz) { }
    }
}
