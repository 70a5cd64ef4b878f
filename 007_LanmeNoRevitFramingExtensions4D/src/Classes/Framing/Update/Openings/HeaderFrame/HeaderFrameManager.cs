/*
 * Builds and refreshes the frame between an opening's top outline and its header. The outline's
 * top curves form the bottom of a profile, and the header's top segment forms its top. After the
 * profile is offset, it is cut into pieces wherever an angled curve meets the header line, and
 * each piece records whether its start or its end lies in a triangle. The main header frame takes
 * the first piece and its child frames take the rest. Each piece is then updated, its triangular
 * ends are corrected and its left studs are recomputed.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using System;
using LanmeNo.ElementUtils.StorageClasses;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
  public class HeaderFrameManager
  {
    private readonly WallFramingManager _framingManager;
    private readonly FrameOpening _fOpening;

    public HeaderFrameManager(WallFramingManager framingManager, FrameOpening fOpening)
    {
      _fOpening = fOpening;
      _framingManager = framingManager;
    }

    public void FormHeaderFrameProfile(FrameOpening fOpening, ComplexHeaderUpdater headerFrameUpdater, RidgeBlock crippleRidgeBlock)
    {
      if (fOpening?.OpeningInfo?.ProfileOfOpening != null)
      {
        Document doc = _framingManager.FrameHost.Document;
        FrameDatumPlane datumPlane = _framingManager.DatumPlane;
        List<Curve> topProfileCurves = fOpening.OpeningInfo.ProfileOfOpening.TopCurves;
        Line leftSideLine = fOpening.OpeningInfo.GetLeftLine(datumPlane);
        Line rightSideLine = fOpening.OpeningInfo.GetRightLine(datumPlane);
        Curve topSegmentCurve = fOpening.OpeningHeader.TopSegment.ProfileCurve.GetCurve();
        // The argument order is bottom, left, right, top, so the opening's top curves are the
        // bottom of this profile and the header's top segment is its top.
        ProfileCurveModel profile = new ProfileCurveModel(
          topProfileCurves,
          new List<Curve>() { leftSideLine },
          new List<Curve>() { rightSideLine },
          new List<Curve>() { topSegmentCurve }
          );
        var offset = fOpening.GetOffsetInfoWithRecalculations();
        // Only the bottom offset is zeroed, so the opening's top curves stay in place while the
        // sides and top take the recalculated offsets.
        offset.BottomOffset = 0;
        ProfileCurveModelOffseter.OffsetProfileCurveModel(profile, offset, datumPlane);
        // The split reads the unoffset opening curves and header segment; only the side lines it
        // copies come from the offset profile.
        List<ProfileCurveModelWithTriangleData> profiles = SplitInTriangles(fOpening, doc, topProfileCurves, datumPlane, topSegmentCurve, profile);
        // With no header beam the split is discarded and the whole offset profile becomes a single
        // piece; the left stud group further down is then left empty.
        bool hasHeader = fOpening.OpeningHeader.GetFirstHeaderBeam(doc) != null;
        if (hasHeader == false)
        {
          profiles = new List<ProfileCurveModelWithTriangleData>(new List<ProfileCurveModelWithTriangleData>() { new ProfileCurveModelWithTriangleData(profile.BottomCurves, profile.LeftSideCurves, profile.RightSideCurves, profile.TopCurves) });
        }

        OpeningHeaderFrame holeHeaderFrame = _fOpening.HeaderFrame;
        // The main frame holds piece 0 and ChildFrames holds the later pieces, so the child count
        // is brought to pieces minus one. With 3 pieces and no children, two children are created
        // from profiles[0] and profiles[1]. With 1 piece and 2 children, both children are deleted
        // from the document, last first.
        if (profiles.Count >= 1)
        {
          var headerFrames = holeHeaderFrame.GetSingleHeaderFrames();
          if (profiles.Count != headerFrames.Count)
          {
            if (headerFrames.Count < profiles.Count)
            {
              if (holeHeaderFrame.ChildFrames == null)
              {
                holeHeaderFrame.ChildFrames = new List<OpeningHeaderFrame>();
              }
              for (int i = holeHeaderFrame.ChildFrames.Count; i < profiles.Count - 1; i++)
              {
                holeHeaderFrame.ChildFrames.Add(new OpeningHeaderFrame(profiles[i], true));
              }
            }
            else
            {
              for (int i = holeHeaderFrame.ChildFrames.Count - 1; i >= profiles.Count - 1; i--)
              {
                FrameDeleter.Delete(holeHeaderFrame.ChildFrames[i], doc);
                holeHeaderFrame.ChildFrames.RemoveAt(i); //remove unnecessary
              }
            }
          }
        }

        for (int i = 0; i < profiles.Count; i++)
        {
          OpeningHeaderFrame header;
          if (i == 0)
          {
            header = holeHeaderFrame;
          }
          else
          {
            header = holeHeaderFrame.ChildFrames[i - 1];
          }

          // Opening side offsets go only to the outer pieces: the first piece gets the left
          // offsets, the last gets the right, a lone piece gets both, and middle pieces get none.
          // The single-piece check runs last so that it overrides the other two.
          Action<BottomProfileModel> bottomPlateProfileOffsetAction = null;
          if (i == 0)
          {
            bottomPlateProfileOffsetAction = headerFrameUpdater.AddOpeningLeftSideOffsets;
          }

          if (i == profiles.Count - 1)
          {
            bottomPlateProfileOffsetAction = headerFrameUpdater.AddOpeningRightSideOffsets;
          }

          if (profiles.Count == 1)
          {
            bottomPlateProfileOffsetAction = headerFrameUpdater.AddOpeningLeftAndRightSideOffsets;
          }

          headerFrameUpdater.Update(header, profiles[i], bottomPlateProfileOffsetAction, crippleRidgeBlock);

          HeaderFrameTopBottomTriangleManager headerFrameTopBottomTriangleManager = new HeaderFrameTopBottomTriangleManager(
            _framingManager
            );
          // A piece that starts in a triangle has its leftmost segment corrected toward
          // LeftToRight. A piece that ends in one has its rightmost segment corrected in the
          // opposite direction. Both corrections are made against the header's top segment.
          if (profiles[i].StartIsInTriangle)
          {
            headerFrameTopBottomTriangleManager.FixTopBottomPlatesPositionsForTriangle(header.GetMostLeftSegment(), fOpening.OpeningHeader.TopSegment, datumPlane.LeftToRight, true, false, true);
          }

          if (profiles[i].EndIsInTriangle)
          {
            headerFrameTopBottomTriangleManager.FixTopBottomPlatesPositionsForTriangle(header.GetMostRightSegment(), fOpening.OpeningHeader.TopSegment, datumPlane.LeftToRight.Negate(), false, false, true);
          }

          // Studs are recalculated from a profile rebuilt from the beams now in place, so this
          // step must run after the update above. Any exception ends stud handling for this piece,
          // and the loop moves to the next piece.
          try
          {
            FamilySymbol symbol = _framingManager.FramingSymbols.VerticalStudSymbol.Symbol;
            MakeshiftHeaderFrameProfile profile1 = HeaderFrameProfileUtils.FormMakeshiftHeaderFrameProfile(_fOpening, _framingManager.FrameHost.Document, header);
            HeaderFrameStudsCalculatorAllignWithOpeningVerticals vertsCalculatorDownHeader = new HeaderFrameStudsCalculatorAllignWithOpeningVerticals(_framingManager, symbol, profile1);

            VerticalFrameSegmentGroup groupLeft = vertsCalculatorDownHeader.GetNeededVerticalGroup(FrameSide.Left, fOpening);
            if (hasHeader == false)
            {
              groupLeft = new VerticalFrameSegmentGroup(FrameSide.Left);
            }
            HeaderFrameStudUpdater vertUpdater = new HeaderFrameStudUpdater(_framingManager, _fOpening, profile1.FindJoinsToOnEnd, header);
            vertUpdater.Update(groupLeft);
          }
          catch
          {
          }
        }
      }
    }

    /// <summary>
    /// Walks the opening's top curves in order while shrinking a working copy of the header's top
    /// segment. A curve parallel to LeftToRight that lies on the header line moves the working
    /// curve's start to that curve's far end along the opening direction. An angled curve that
    /// meets the working curve at po yields a triangle: its bottom and top are the parts of the two
    /// curves on one side of po, and the working curve then restarts at po. Angled curves that miss
    /// the working curve are kept whole as bottom curves.
    /// </summary>
    private static List<ProfileCurveModelWithTriangleData> SplitInTriangles(FrameOpening fOpening, Document _doc, List<Curve> bottomCurves, FrameDatumPlane _fv, Curve topCurve, ProfileCurveModel profile)
    {
      List<ProfileCurveModelWithTriangleData> profiles = new List<ProfileCurveModelWithTriangleData>();
      ProfileCurveModelWithTriangleData profileDatStructure = new ProfileCurveModelWithTriangleData(new List<Curve>(), new List<Curve>(), new List<Curve>(), new List<Curve>());
      Curve topOpeningCurve = fOpening.OpeningHeader.TopSegment.ProfileCurve.GetCurve().Clone();
      XYZ openingDirecionVector = VectorUtils.GetVectorOfCurve(topOpeningCurve);

      foreach (Curve item in bottomCurves)
      {
        if (_fv.LeftToRight.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(item)))
        {
          if (item.IsCurvesSubsetOrEqual(topCurve))
          {
            List<XYZ> points = item.GetEndPoints();
            points.Sort(new XYZ_ByDirectionComparer(openingDirecionVector));
            XYZ endPoint = points.LastOrDefault();
            if (endPoint != null)
            {
              topOpeningCurve = LineUtils.NewLineBound(endPoint, CurveUtils.GetEndPoint(topOpeningCurve, 1));
            }
          }
        }
        else
        {
          //get intersection
          XYZ po = item.GetCurvesIntersectionPoint(topOpeningCurve);
          if (po != null)
          {
            bool isFirst = false;
            //find bottom line in triangle
            XYZ itemDirVector = VectorUtils.GetVectorOfCurve(item);
            XYZ pointOfEnd1 = CurveUtils.GetEndPoint(item, 0);
            XYZ pointOfEnd2 = CurveUtils.GetEndPoint(item, 1);
            Line bottomOfTriangle;
            // If the curve runs from its first end toward po, the triangle bottom goes from that
            // end to po and the piece ends in the triangle. Otherwise it goes from po to the
            // second end, and the triangle starts the piece.
            if (itemDirVector.IsVectorsEqual(pointOfEnd1.GetVector(po)))
            {
              bottomOfTriangle = LineUtils.NewLineBound(pointOfEnd1, po);
            }
            else
            {
              bottomOfTriangle = LineUtils.NewLineBound(po, pointOfEnd2);
              isFirst = true;
            }
            profileDatStructure.StartIsInTriangle |= isFirst;
            profileDatStructure.EndIsInTriangle |= !isFirst;

            //find top of triangle
            var p1 = CurveUtils.GetEndPoint(topOpeningCurve, 0);
            var p2 = CurveUtils.GetEndPoint(topOpeningCurve, 1);

            Line topOfTriangle;
            if (openingDirecionVector.IsVectorsEqual(p1.GetVector(po)))
            {
              topOfTriangle = LineUtils.NewLineBound(p1, po);
            }
            else
            {
              topOfTriangle = LineUtils.NewLineBound(po, p2);
            }

            topOpeningCurve = LineUtils.NewLineBound(po, CurveUtils.GetEndPoint(topOpeningCurve, 1));

            profileDatStructure.BottomCurves.Add(bottomOfTriangle);
            profileDatStructure.TopCurves.Add(topOfTriangle);
            profileDatStructure.LeftSideCurves.Clear();
            profileDatStructure.RightSideCurves.Clear();

            // Side curves are reset for every triangle. The profile's own side line is kept when
            // po lies on it; otherwise a minimal-length line at po along BottomToTop becomes that
            // side.
            if (profile.LeftSideCurves.FirstOrDefault().IsPointOnCurve(po))
            {
              profileDatStructure.LeftSideCurves.Add(profile.LeftSideCurves.FirstOrDefault());
            }
            else
            {
              profileDatStructure.LeftSideCurves.Add(LineUtils.GetLineOfMinimalLength(_doc, po, _fv.BottomToTop));
            }

            if (profile.RightSideCurves.FirstOrDefault().IsPointOnCurve(po))
            {
              profileDatStructure.RightSideCurves.Add(profile.RightSideCurves.FirstOrDefault());
            }
            else
            {
              profileDatStructure.RightSideCurves.Add(LineUtils.GetLineOfMinimalLength(_doc, po, _fv.BottomToTop));
            }

            // A triangle at the end of a piece closes it, and the curves that follow go into a new
            // piece; a triangle at the start keeps filling the same piece.
            if (isFirst == false)
            {
              profiles.Add(profileDatStructure);
              profileDatStructure = new ProfileCurveModelWithTriangleData(new List<Curve>(), new List<Curve>(), new List<Curve>(), new List<Curve>());
            }
          }
          else
          {
            profileDatStructure.BottomCurves.Add(item);
          }
        }
      }

      // Curves gathered after the last closing triangle form the final piece; an empty one is not
      // added.
      if (profileDatStructure.AllCurves.Any())
      {
        profiles.Add(profileDatStructure);
      }

      return profiles;
    }
  }
}
