namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    using Autodesk.Revit.DB;

    /// <summary>
    /// The vectors of an MEP connector: its direction (BasisVector) and the directions of its width and height.
    /// </summary>
    public class MepCurveWHVectors
    {
        public MepCurveWHVectors(Connector connector, XYZ basisVector, XYZ widthVector, XYZ heigthVector)
        {
            Connector = connector;
            BasisVector = basisVector;
            WidthVector = widthVector;
            HeigthVector = heigthVector;
        }

        public Connector Connector { get; }

        public XYZ BasisVector { get; }

        public XYZ WidthVector { get; }

        public XYZ HeigthVector { get; }
    }
}
