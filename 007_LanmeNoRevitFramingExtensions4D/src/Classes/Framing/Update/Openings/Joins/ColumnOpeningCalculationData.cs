/*
 * Holds the inputs for calculating trimmer lines at an opening: shared header and sill segments,
 * offsets, frame vectors, layer width, opening id and mode. An optional preview model resolves
 * virtual connection points. TrimmerConnectionData pairs a connected element with a flange value.
 */
using Autodesk.Revit.DB;

using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins
{
    public class OpeningTrimmerCalculationData
    {
        public SharedSegmentAndSill Sill;
        public SharedSegmentAndHeader Header;
     
        public OpeningOffsets Offsets;
        public FrameVectorBase Fv;
        public double CurrentLayerWidth;
        public string OpeningUid;
        public LinesCalculationMode CalculationMode;
        
        public OpeningPreviewModel OpeningPreviewModel;
        /// <summary>
        /// Without a preview model the point is ignored: TopStud gets the fixed vector (0, 0, 150)
        /// and every other type gets XYZ.Zero.
        /// </summary>
        public XYZ GetConnectionWithVirtual(XYZ point, StudType connectWith)
        {
            if (OpeningPreviewModel != null)
            {
                return OpeningPreviewModel.GetConnectionWithVirtual(point, connectWith);
            }
            else
            {
                if (connectWith == StudType.TopStud) return new XYZ(0, 0, 150);
                else return XYZ.Zero;
            }
        }
    }

    public class TrimmerConnectionData
    {
        public Element ConnectsTo;
        public double Flange;
    }
}
