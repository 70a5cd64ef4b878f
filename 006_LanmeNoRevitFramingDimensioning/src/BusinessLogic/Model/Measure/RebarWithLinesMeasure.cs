using System;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    /// This class serves the measurements of rebars that are inherits from a series of lines ({LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure.ElementMeasure}),
    /// the similarities are that their start and end point of each following line is almost the same point, meaning that it can be equated as a series of consecutive lines that are differ by vector (not line)
    /// i.e by the nature of it, the 'faces' are lines
    /// the class adjusts the start and end points as  the lines serving as the 'vertices' of the faces 
    /// the similar start and end points of close lines result one face
    /// this class working generaly similar to the {LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure.FaceSystemMeasure} class
    /// </summary>
    public class RebarWithLinesMeasure : ElementWithFaceMeasure
    {
        /// <summary>
        /// constructs the measures of the 'face' the X Y and Z 'vertices'
        /// left and right complience with the X (length) and top and bottom with the Z (height)
        /// the center of the line is the thickness (Y)
        /// </summary>
        /// <param name="instance">the rebar</param>
        /// <param name="facesProvider"></param>
        /// <param name="viewX"></param>
        /// <param name="viewY"></param>
        /// <param name="view"></param>
        public RebarWithLinesMeasure(
            ElementOrLinkedElement instance, 
            Func<Element, ICollection<FaceAndTransfom>> facesProvider,
            XYZ viewX, 
            XYZ viewY, 
            View view) : base(instance, viewX, viewY)
        {
            if (instance == null) throw new ArgumentNullException("instance", "FamilyInstance cannot be null");
            FacesMeasure =  new RebarFaceMeasure(instance.Instance, view, null, Transform.Identity, viewX, UpDirection);
            Initialize();
        }

        public override IEnumerable<ElementMeasure> GetInnerMeasurables()
        {
            yield return (this);
        }

        public override Autodesk.Revit.DB.Curve GetLocationCurve()
        {
            return Element.Instance.GetLocationCurveCurve();
        }

       
        public override ElementWithFaceMeasure GetFarestSide(XYZ direction)
        {

            return this;
        }

        public override XYZ GetFarestPoint(XYZ direction)
        {
            
            return FacesMeasure.GetFarestSide(direction);
        }

        public override IEnumerable<XYZ> GetAllVertexes()
        {
            return FacesMeasure.AllReferences.Keys;
        }

        public override IReadOnlyDictionary<XYZ, Reference> GetAllReferences()
        {
            return FacesMeasure.AllReferences;
        }

        public override Measurement GetOpeningMeasurements()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<XYZ> GetHeightVertexes()
        {
         
            return GetDimensionVertexes(HeightCurve);
        }

        protected override IEnumerable<XYZ> GetLengthVertexes()
        {
            return GetDimensionVertexes(LengthCurve);
        }

        protected override IEnumerable<XYZ> GetWidthVertexes()
        {
            return GetDimensionVertexes(WidthCurve);
        }
    }
}
