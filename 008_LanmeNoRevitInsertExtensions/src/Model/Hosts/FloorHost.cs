/*
 * Adapts a floor element to the host contract used for inserting details. Its facing is the
 * floor's start-to-end direction, its location line is the length curve and its location direction
 * is the bottom-to-top vector, all in model coordinates. It also picks the insertion validator for
 * a rule. It yields the outline of the face whose normal matches the height direction, flattened
 * onto a plane through Center.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LanmeNo.Revit.InsertExtensions.Insertion.Validators;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.InsertExtensions.Model.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts
{
    public class FloorHost : ElementHost, IPerimeterMeasurable
    {
        public FloorHost(Floor element, Document currentProjectDocument) : base(element, currentProjectDocument,
            topByProject: false)
        {
        }

        public FloorHost(Element element, Document currentProjectDocument, bool foundation) : base(element,
            currentProjectDocument, topByProject: false)
        {
        }

        public Floor Floor => (Floor)Element.Instance;
        /// <summary>
        /// Left is the reverse of the facing orientation.
        /// </summary>
        public override XYZ FacingToLeft => -GetFacingOrientation();

        public override XYZ GetFacingOrientation()
        {
            return ToModelCoordinatesVector(Floor.GetHostObjectStartToEndDirection());
        }

        public override Line GetLocationLine()
        {
            return LengthCurve;
        }

        /// <summary>
        ///     Gets the location line direction on model coordinates.
        /// </summary>
        /// <returns></returns>
        public override XYZ GetLocationLineDirection()
        {
            return ToModelCoordinatesVector(Floor.GetHostObjectBottomToTopVector());
        }

        /// <summary>
        /// Round connections get an EmptyValidator. Every other connection type combines the
        /// face-direction and on-side checks with AND, wrapped with a predicate that matches
        /// end-point and height-point rules.
        /// </summary>
        public override IInsertionValidator GetInsertionValidator(SDRule rule)
        {
            return rule.ConnTypeSettings.ConnectionType == ConnectionType.Round
                ? (IInsertionValidator)new EmptyValidator()
                : new IgnoreByRuleValidator(new CompositeAndValidator(new FaceDirectionValidator(),
                    new OnSideValidator()),
                    r => r.IsEndPointRule() || r.IsHeightPointRule());
        }

        /// <inheritdoc />
        public IEnumerable<Line> GetPerimeterLines()
        {
            // Lines are projected onto this plane through Center, normal to the height direction,
            // so the outline lies at the level of Center rather than on the face itself.
            var plane = PlaneUtils.NewPlane(HeightCurve.Direction, Center);
            var face =
                AllFaces.FirstOrDefault(f => _pointEqualityComparer.Equals(f.GetNormal(), HeightCurve.Direction));
            // Returns null, not an empty sequence, when no face normal matches the height
            // direction under _pointEqualityComparer.
            if (face is null) return default;
            // Curves are converted and projected lazily, when the caller enumerates the result.
            var list = face.Face.GetOutsideLoops().SelectMany(c => c.Select(cl => SelectAsLineOrCreate(cl)));
            return list.Select(l => ProjectionUtils.LineProjectationOnPlane(plane, l));
        }

        /// <summary>
        /// Non-line edges such as arcs become the straight chord between their end points.
        /// </summary>
        public Line SelectAsLineOrCreate(Curve curve) => curve is Line line
            ? line
            : Line.CreateBound(curve.GetEndPoint(0), curve.GetEndPoint(1));
    }
}
