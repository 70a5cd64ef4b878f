/*
 * Mitres the bottom plate segments of a frame in up to three passes over one ordered segment list.
 * The left and right profile groups are first merged into one sequence and mitred end to end.
 * Unless the profile belongs to an opening, a plate mitre chosen by PlateMiterFactory for the
 * plate type is then applied. Last, when bottom corner ridges are set or for opening profiles, the
 * segments are mitred to a stepped ridge. All passes use the same rotate-by-slope flag.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using static LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameExtensionMethods;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
public class BottomPlateEndPointMiter : PlatesEndPointMiterBase
{
    private readonly Document _doc;
    private readonly bool _isOpeningProfile;
    private readonly RidgeBlock _externalRidgeBlock;
    private bool _isSillFrame;

    /// <summary>
    /// An opening profile may pass its own ridge block, which replaces the configured stepped
    /// bottom plate ridge.
    /// </summary>
    public BottomPlateEndPointMiter(TotalFrame frame, Document doc, RidgeBlock externalRidgeBlock = null, bool isOpeningProfile = false, bool isSillFrame = false) : base(frame)
    {
        _isSillFrame = isSillFrame;
        _externalRidgeBlock = externalRidgeBlock;
        _isOpeningProfile = isOpeningProfile;
        _doc = doc;
    }

    public void FillPlanes(LeftProfileSegmentGroup<BottomProfileSegment> leftSegments, RightProfileSegmentGroup<BottomProfileSegment> rightSegments, StudType plateType)
    {
        // An exception ends the remaining passes, and the passes already run stay applied.
        try
        {
            bool isRotateBySlope = dwi.IsBottomRotateBySlope();
            List<BottomProfileSegment> sequenceSegments = GetSegmentsInSequence(leftSegments, rightSegments);
            EndPointToEndPointMiter(sequenceSegments, isRotateBySlope);
            if (!_isOpeningProfile)
            {
                PlateMiterFactory.Create(dwi,_doc, plateType).Miter(sequenceSegments, isRotateBySlope);
            }
            if (dwi.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges() || _isOpeningProfile)
            {
                RidgeBlock useRidge = dwi.DefaultFrameInfo.RidgeSettings.SteppedBottomPlateRidge;
                if (_isOpeningProfile && _externalRidgeBlock != null)
                {
                    useRidge = _externalRidgeBlock;
                }

                // A sill frame is mitred to the ridge as a top stud; any other frame is mitred as
                // a bottom stud.
                if (_isSillFrame)
                {
                    new MiterToSteppedRidge(dwi, useRidge, _doc, StudType.TopStud).FillPlanesHorInPerpendicularToRidge(sequenceSegments, isRotateBySlope);

                }
                else
                {
                    new MiterToSteppedRidge(dwi, useRidge, _doc, StudType.BottomStud).FillPlanesHorInPerpendicularToRidge(sequenceSegments, isRotateBySlope);
                }
            }
        }
        catch
        {
        }
    }
}
