/*
 * Sets a cripple manager's start offset so that the cripples continue the spacing rhythm of the
 * nearest wall stud past the cripple start point. Signed distances are measured along the
 * end-to-start direction from that start point to the start of each wall stud segment. Only
 * positive distances on segments that have beams are kept, and the smallest one sets the offset.
 * When no such stud exists, the manager stays on centered spacing.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using System;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign
{
    public class OpeningCripplesFreeAlligner
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public OpeningCripplesFreeAlligner(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }


        public void Allign(CrippleStudManager crippleManager, FrameOpening fOpening)
        {
            try
            {

                if (crippleManager != null)
                {
                    // Centered spacing is the fallback; it stays in place unless a qualifying stud
                    // is found below.
                    crippleManager.SpacingType = CrippleSpacingType.Centered;
                    var rightToLeft = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                    var topCrippleStartPoint = crippleManager.GetCrippleStartPoint(_frame, _doc, false, fOpening);
                    var studOnWall = _frame
                        .GetStudAndAdditionalStudSegmentsSortedFromStart(_doc, null).ToList();
                    if (studOnWall.Count > 0)
                    {
                        // Distances are signed, so studs behind the start point come out negative
                        // and are dropped with the zero ones below.
                        var studToOpeningTupleDistance = studOnWall
                                .Select(
                                    x => new { segment = x, Spacing = x.Item2, Distance = PointUtils.GetDistanceInVerctorWithSign(topCrippleStartPoint, x.Item1.ProfileCurve.GetStartPoint(), rightToLeft) }).ToList();

                        // Фильтрация: удаляем элементы где Distance < 0 или Distance == 0
                        studToOpeningTupleDistance.RemoveAll(x => x.Distance < 0 || x.Distance.IsDoublesEqual(0.0));

                        // Фильтрация: удаляем элементы где нет бимов
                        studToOpeningTupleDistance.RemoveAll(x => !x.segment.Item1.ProfileCurve.HasBeams(_doc));

                        var nearestToOpening = studToOpeningTupleDistance
                            .ToList()
                            .OrderBy(x => x.Distance)
                            .FirstOrDefault();
                        if (nearestToOpening != null)
                        {
                            var spacing = nearestToOpening.Spacing;
                            spacing = crippleManager.TopCrippleStudSpacing;
                            // The offset is what is left of one spacing after the distance is
                            // split into whole spacings, using the manager's top cripple spacing.
                            // Example: a distance of 4.0 with a spacing of 1.5 leaves 1.0, so the
                            // offset is 0.5. An exact multiple gives an offset of one full
                            // spacing, not zero.
                            var restNotUsedLength = Math.Abs(nearestToOpening.Distance) % spacing;
                            var offset = spacing - restNotUsedLength;

                            // The start offset, offset-from-start spacing and
                            // distribute-by-spacing flag are set together, so the manager switches
                            // to spacing from the new offset.
                            crippleManager.StartOffset = offset;
                            crippleManager.SpacingType = CrippleSpacingType.OffsetFromStart;
                            crippleManager.DistributeBySpacing = true;
                        }
                    }
                }
            }

            catch
            {
                // ignored
            }

        }
    }
}
