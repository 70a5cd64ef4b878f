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

        /// <summary>Takes an inserted element's height and offset directions from the curve's height and width, as CorrectHeightAndOffsetVectorsForMEPCurves does.</summary>
        public void CorrectHeightAndOffsetVectors(ref XYZ heightVector, ref XYZ offsetVector)
        {
            heightVector = HeigthVector;
            offsetVector = WidthVector;
        }
    }
}
