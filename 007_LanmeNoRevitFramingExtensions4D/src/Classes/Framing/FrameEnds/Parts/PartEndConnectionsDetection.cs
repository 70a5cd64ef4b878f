/*
 * Decides whether a part cut by a divide-volumes sketch ends in a mitred joint on its left or
 * right side. GetJoinTypes reads the part maker's sketch curves and compares them, for each side,
 * with the first side curve of the frame host profile. A side is marked mitred when a split curve
 * runs parallel to that side curve and starts within the division gap of it. Any failure leaves
 * both ends at ALL.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Parts;

public class PartEndConnectionsDetection
{
   private readonly WallFramingManager _frameManager;
   private readonly Autodesk.Revit.DB.Part _part;
   private readonly ProfileCurveModel _partProfile;

   public PartEndConnectionsDetection(Autodesk.Revit.DB.Part part, WallFramingManager frameManager)
   {
      _part = part;
      _frameManager = frameManager;
      // The host profile is read from the manager once here, and GetJoinTypes uses this stored
      // value.
      _partProfile = _frameManager.FrameHostProfileCurveModel;
   }


   public PartEndConnectionBySplitLineResults GetJoinTypes()
   {
      PartEndConnectionBySplitLineResults result = new PartEndConnectionBySplitLineResults();

      try
      {
         Autodesk.Revit.DB.PartMakerMethodToDivideVolumes volumePartMaker =
            Autodesk.Revit.DB.PartUtils.GetPartMakerMethodToDivideVolumeFW(_part.PartMaker);
         if (volumePartMaker?.ProfileType != Autodesk.Revit.DB.ElementId.InvalidElementId)
         {
            volumePartMaker.GetSketchCurves(out IList<Autodesk.Revit.DB.Curve> splitCurves);
            result.StartJoinType =
               GetJoinType(splitCurves, volumePartMaker, _partProfile?.LeftSideCurves?.FirstOrDefault(),
                  Frame.FrameSide.Left);
            result.EndJoinType =
               GetJoinType(splitCurves, volumePartMaker, _partProfile?.RightSideCurves?.FirstOrDefault(),
                  Frame.FrameSide.Right);
         }
      }
      catch
      {
      }

      return result;
   }

   private WallJoinType GetJoinType(IList<Autodesk.Revit.DB.Curve> splitCurves,
      Autodesk.Revit.DB.PartMakerMethodToDivideVolumes? volumePartMaker, Autodesk.Revit.DB.Curve? frameEnd,
      Frame.FrameSide side)
   {
      WallJoinType joinType = WallJoinType.ALL;
      // A side with no profile curve keeps ALL. The division gap serves as the distance tolerance,
      // so a wider gap accepts split curves farther from the frame end.
      if (frameEnd != null && IsAnyPartSplitCurvesIsFormingFrameEnd(frameEnd, splitCurves,
             _frameManager.FramesVectors.LeftToRight, volumePartMaker.DivisionGap))
         joinType = side == Frame.FrameSide.Left
            ? WallJoinType.ALL_MITERED_LEFT
            : WallJoinType.ALL_MITERED_RIGHT;

      return joinType;
   }

   private bool IsAnyPartSplitCurvesIsFormingFrameEnd(Autodesk.Revit.DB.Curve frameEnd,
      IList<Autodesk.Revit.DB.Curve> splitCurves, Autodesk.Revit.DB.XYZ frameLeftToRightDirection,
      double splitProfileOffset)
   {
      try
      {
         Autodesk.Revit.DB.XYZ? vectorOfFrameEndCurve = frameEnd.GetVectorOfCurve();
         // A split curve counts when it is parallel to the frame end within 0.0001 and its start
         // lies within the offset of the frame end's start, measured with the left-to-right
         // direction. With an offset of 0.01, a curve 0.005 away counts and one 0.02 away does
         // not.
         return splitCurves
            .Where(splitCurve => vectorOfFrameEndCurve.IsParallel(splitCurve.GetVectorOfCurve(), 0.0001))
            .Where(parallelSplitCurve =>
               CurveUtils.GetEndPoint(parallelSplitCurve, 0)
                  .GetDistance(frameEnd.GetEndPoint(0), frameLeftToRightDirection, 0d)
                  .IsLessOrEqual(splitProfileOffset)).Any();
      }
      catch
      {
      }

      // Reached only when the check throws; the side is then treated as not mitred.
      return false;
   }
}
