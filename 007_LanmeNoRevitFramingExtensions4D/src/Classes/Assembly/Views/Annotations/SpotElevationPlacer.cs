/*
 * Places spot elevations on the bottom-most and top-most faces of an element as seen in one view.
 * Faces whose normal is parallel to the view's up direction, in either sense, are ordered along
 * that direction, and each end face gets a spot elevation with a leader. Failures yield fewer
 * results rather than exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    public class SpotElevationPlacer
    {
        private readonly View _view;
        private readonly Element _mainElement;
        private readonly double _leaderOffset;

        public SpotElevationPlacer(View view, Element mainElement, double leaderOffset)
        {
            _leaderOffset = leaderOffset;
            _view = view;
            _mainElement = mainElement;
        }

        public List<SpotDimension> PlaceSpotElevationOnTopAndBottom()
        {
            var retVal = new List<SpotDimension>();
            try
            {
                // References must be computed because NewSpotElevation needs each face's
                // Reference; the view option limits geometry to what that view shows.
                var faces = FaceUtils.GetFacesAll(_mainElement, new Options () {ComputeReferences=true, View = _view }
                ,true);
                var facesOnUpDirectionPlane = faces.FindAll(x =>
                    VectorUtils.IsVectorsEqualAnySide(x.GetNormal(), _view.UpDirection));
                // Faces are sorted by the projection of their origin onto the up direction, lowest
                // first.
                var facesOrdered = facesOnUpDirectionPlane.OrderBy(x => x.GetOrigin(), new XYZ_ByDirectionComparer(_view.UpDirection)).ToList();
                // With no qualifying face both ends are null and nothing is placed. With exactly
                // one face, it is both bottom and top, so it receives two spot elevations, one
                // with its leader toward down and one toward up.
                var mostBottom = facesOrdered.FirstOrDefault();
                var mostTop = facesOrdered.LastOrDefault();
                // The bottom placement has its own catch so the top is still attempted. A failure
                // at the top falls to the outer catch, which returns whatever was collected.
                try
                {
                    retVal.Add(Place(mostBottom, _view.UpDirection.Negate(), _view.RightDirection));
                }
                catch
                {
                }
                retVal.Add(Place(mostTop, _view.UpDirection, _view.RightDirection));
                // Place returns null for a missing face, so null entries are removed before
                // returning.
                retVal.RemoveAll(x=> x==null);
            }
            catch
            {
                // ignored
            }

            return retVal;
        }

        /// <summary>
        /// Used for both ends; the first vector chooses whether the leader bend goes down or up. A
        /// null face returns null without touching the document.
        /// </summary>
        private SpotDimension Place(FaceAndTransfom mostBottom, XYZ leaderMoveUpDownOffsetVector, XYZ leaderMoveLeftRightVector)
        {
            if (mostBottom == null)
                return null;
            var middlePoint = FaceUtils.GetMiddlePointOfFace(mostBottom.Face);

            // With offset 0.375, the bend point lies 0.375 below or above the face middle, and the
            // leader end lies 1.125 to the right of the middle point.
            var p1 = middlePoint+leaderMoveUpDownOffsetVector * _leaderOffset;
            var p2 = middlePoint+leaderMoveLeftRightVector * 3 * _leaderOffset;

            var p3 = middlePoint;

            // Standard Revit call taking the view, reference, origin, bend, end and reference
            // point, with the leader shown; the origin and reference point are both the face
            // middle.
            return _view.Document.Create.NewSpotElevation(_view, 
                mostBottom.Face.Reference, 
                middlePoint, 
                p1, p2, p3, true);

           
        }
    }
}
