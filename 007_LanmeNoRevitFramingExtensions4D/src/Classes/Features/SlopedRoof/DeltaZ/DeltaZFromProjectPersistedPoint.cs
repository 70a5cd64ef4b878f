/*
 * Sets "Delta_Z" on a wall frame's verticals, bottom plates and top plates relative to a point
 * stored in the project. When the repository yields no point, it hands the work to another setter.
 * GetDeltaZSetter connects the extensible-storage repository with the frame-lowest-point setter as
 * that fallback. SetZDeltas stores the persisted Z in a field before writing anything. The private
 * SetDeltaZ reads that field, so it must be set before any member is written.
 */
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ.ProjectPoint;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ
{
    public class DeltaZFromProjectPersistedPoint : ISetZDeltas
    {
        private readonly WallFramingManager _framingManager;
        private readonly Document _doc;
        private readonly ISingularRepositoryWithMaybe<Revit.Extentions.Serialization.XYZ> _mostBottomProjectPoint;
        private readonly ISetZDeltas _fallbackSetZDeltasImplementation;
        /// <summary>
        /// Z of the persisted point; each SetZDeltas call refreshes it before any delta is written.
        /// </summary>
        private double _mostBottomPointZ;

        /// <summary>
        /// Private, so callers get instances through GetDeltaZSetter with its repository and
        /// fallback already wired.
        /// </summary>
        private DeltaZFromProjectPersistedPoint(WallFramingManager framingManager,Document doc,
                                                ISingularRepositoryWithMaybe<Revit.Extentions.Serialization.XYZ> projectPointZ,
                                                ISetZDeltas fallbackSetZDeltasImplementation)

        {
            _fallbackSetZDeltasImplementation = fallbackSetZDeltasImplementation;
            _mostBottomProjectPoint = projectPointZ;
            _framingManager = framingManager;
            _doc = doc;
        }
        public static ISetZDeltas GetDeltaZSetter(WallFramingManager framingManager,Document doc)
        {
            return new DeltaZFromProjectPersistedPoint(framingManager, doc,
                                                       new ProjectDeltaZPointRepository(doc),
                                                       new DeltaZFromFrameLowestPoint(framingManager,doc));
        }

        public void SetZDeltas()
        {
            try
            {
                Maybe<Revit.Extentions.Serialization.XYZ> mostBottomPointZMaybe = _mostBottomProjectPoint.Get();
                // An empty result hands the whole job to the fallback and returns, and
                // _mostBottomPointZ is left unchanged.
                if (!mostBottomPointZMaybe.HasValue)
                {
                    _fallbackSetZDeltasImplementation.SetZDeltas();
                    return;
                }
                _mostBottomPointZ = mostBottomPointZMaybe.Value.Z;
               
                TotalFrame totalFrame = _framingManager.Frame;
                // Fetches verticals with the all-vertical settings, while the fallback uses the
                // overload without settings.
                var verticals = totalFrame.GetVerticalLinesAndBeams(_doc, null, FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings());
                // Sorting along the frame's bottom-to-top vector puts each member's lowest end
                // first.
                var comparer = new XYZ_ByDirectionComparer(totalFrame.CommonWallFrameInfo.FrameV.BottomToTop);
                foreach (var vert in verticals)
                {
                    if (vert.SegmentLine != null)
                    {
                        XYZ vertLeastOfPoint = vert.SegmentLine
                                            .GetEndPoints()
                                           .OrderBy(x => x, comparer)
                                           .FirstOrDefault();
                        // If the segment yields no end points this is null, and SetDeltaZ then
                        // leaves the beam unchanged.
                        SetDeltaZ(vert.SegmentBeam, vertLeastOfPoint?.Z);
                    }
                }
                foreach (FamilyInstance bottomBeam in totalFrame.GetAllBottomPlateBeams(_doc))
                {
                    var bottomBeamLeastPoint = bottomBeam.GetLocationCurveCurve()
                                                        .GetEndPoints()
                                                      .OrderBy(x => x, comparer)
                                                       .FirstOrDefault();
                    SetDeltaZ(bottomBeam, bottomBeamLeastPoint?.Z);
                }

                foreach (FamilyInstance topBeam in totalFrame.GetAllTopPlateBeams(_doc))
                {
                    var topBeamLeast = topBeam.GetLocationCurveCurve()
                                                        .GetEndPoints()
                                                      .OrderBy(x => x, comparer)
                                                       .FirstOrDefault();
                    SetDeltaZ(topBeam, topBeamLeast?.Z);
                }

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Example: with a persisted Z of 3.0, a beam whose lowest end is at Z 3.25 gets Delta_Z
        /// 0.25 and one at 2.5 gets -0.5; a null Z writes nothing.
        /// </summary>
        private void SetDeltaZ(Element beam, double? beamMostBottomZ)
        {
            if (beamMostBottomZ.HasValue)
            {
                var deltaValue = beamMostBottomZ - _mostBottomPointZ;
                FramingParameterUtils.SetParameterValue(beam,
                                   "Delta_Z",
                                   deltaValue);
            }
        }

    }
}
