/*
 * Describes one extra framing member, such as a nogging row, placed between a start and end stud,
 * with its group membership, offsets and nogging settings. The settings and the array number are
 * created lazily from the nogging configuration. The copy constructor clones field values by
 * reflection, then replaces the settings and detaches the created segment and nested elements. The
 * offset helpers adjust a measured distance on sloped hosts. The beam helpers act on beams held by
 * the created segment and by each nested element.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;

public class AdditionalElementCreateData : NoggingInfo
{
    public string GroupUid { get; set; }
    public int NumberInGroup { get; set; }
    public bool DeleteGroup { get; set; }
    public FrameSegment CreatedSegment { get; set; }

    /// <summary>
    /// On first read this returns the first array's number, using -1 to mean not yet read;
    /// assigning -1 makes the next read fetch it again.
    /// </summary>
    public int Number
    {
        get
        {
            if (_number == -1)
            {
                _number = NoggingSettings.Settings.Array1.Number;
            }

            return _number;
        }
        set => _number = value;
    }

    private int _number = -1;
    public bool SplitCrossedStuds { get; set; }
    public bool SplitCrossedStudsVertically { get; set; }
    public LineBeamAndSegmentUID StartSegment { get; set; }
    public LineBeamAndSegmentUID EndSegment { get; set; }
    /// <summary>
    /// XML serialization skips this, so a deserialized instance has it null until it is set again.
    /// </summary>
    [XmlIgnore]
    public LineBeamAndSegmentUID MeasureFromSegment { get; set; }
    public AdditionalElementType AddType { get; set; }
    public double DistanceFromMeasureSegment { get; set; } = 1d;
    public double DistanceFromMeasureSegment2 { get; set; } = 2d;
    public double OffsetFromSelectedElement { get; set; }
    public double StartOffset { get; set; }
    public double EndOffset { get; set; }
    public AdditionalHorizontalElementType HorizontalAdditionalElementType { get; set; }

    private NoggingSettings _noggingSettings;
    /// <summary>
    /// Created on first read with this instance as owner, so constructors that never assign it
    /// still get settings.
    /// </summary>
    public NoggingSettings NoggingSettings
    {
        get
        {
            if (_noggingSettings == null)
            {
                _noggingSettings = new NoggingSettings(this);
            }
            return _noggingSettings;
        }
        set => _noggingSettings = value;
    }

    public AdditionalElementCreateData()
    {
        SeatAsAdditionalElementInfo();
    }

    /// <summary>
    /// Unlike the parameterless constructor, this one does not call SeatAsAdditionalElementInfo.
    /// </summary>
    public AdditionalElementCreateData(NoggingSettings noggingSettings)
    {
        NoggingSettings = noggingSettings;
    }

    public List<AdditionalElementCreateData> NestedElements { get; set; }

    public AdditionalElementCreateData(AdditionalElementCreateData additionalHorElementSettings)
        : base(additionalHorElementSettings)
    {
        // All fields are copied first, including the backing fields of auto-properties, so the
        // lines after this overwrite what must not be shared with the source.
        CopyFieldsFrom(additionalHorElementSettings);
        // A new settings object, built from the source's settings and block, replaces the
        // reference copied above.
        NoggingSettings = new NoggingSettings(additionalHorElementSettings.NoggingSettings.Settings,
            additionalHorElementSettings.NoggingSettings.Block);

        // Any failure here is swallowed, so construction of the copy still completes.
        try
        {
            SeatAsAdditionalElementInfo();
        }
        catch
        {
            // ignored
        }

        // The copy starts with no created segment or nested elements, so deleting its beams never
        // touches beams held by the source.
        CreatedSegment = null;
        NestedElements = null;
    }

    /// <summary>
    /// Builds the segment on the first call; later calls keep the same segment object and only set
    /// its profile curve.
    /// </summary>
    public void InitAndSetCurve(Curve blockCenterCurve)
    {
        if (CreatedSegment == null)
        {
            CreatedSegment = new FrameSegment(blockCenterCurve);
        }

        CreatedSegment.ProfileCurve.SetCurve(blockCenterCurve);
    }

    internal double GetMeasureToDeltaInVector(Document doc, TotalFrame frame)
    {
        double deltaDistanceBetweenNoggings = 0;
        // With no first array the delta stays 0.
        if (NoggingSettings.Settings.Array1 != null)
        {
            deltaDistanceBetweenNoggings = TwoArrayNoggingsManager.GetMeasureToDeltaInVector(NoggingSettings.Settings.Array1,
                NoggingSettings.Block.Block, frame, doc);
        }

        return deltaDistanceBetweenNoggings;
    }

    public virtual void CopyFieldsFrom(AdditionalElementCreateData createData)
    {
        try
        {
            // Only fields visible on this type are returned, its private ones included; private
            // fields declared only on NoggingInfo are not. Reference-type fields end up pointing
            // at the same objects as the source. An exception stops the loop, leaving the earlier
            // fields copied.
            var fields = typeof(AdditionalElementCreateData).GetFields(System.Reflection.BindingFlags.Instance |
                                                                       System.Reflection.BindingFlags.NonPublic |
                                                                       System.Reflection.BindingFlags.Public);
            foreach (var field in fields)
            {
                field.SetValue(this, field.GetValue(createData));
            }
        }
        catch
        {
            // ignored
        }
    }

    public bool IsRowSituation()
    {
        return IsRowSituation(Rotate90, NoggingSettings.Settings.Array1.ArrayInRows);
    }

    public static bool IsRowSituation(bool rotate90, bool arrayInRow)
    {
        return false;
    }

    public static bool IsAdditionalElementRotationDisabled()
    {
        // True only when the host type value is zero and the wood tool check passes.
        return (int)GLOBAL_STATE.FRAME_HOST_TYPE == 0 && GLOBAL_STATE.IsWoodTool();
    }

    public double GetDistanceFromMeasureSegment(double frameHostSlope, double layerThickness, double distanceFromMeasureSegment)
    {
        // The slope is in radians. Example: thickness 0.2 and a slope with tangent 0.5 give 0.05.
        // When measured from the top this becomes -0.05, so OnLayerTop returns distance - 0.05 and
        // OnLayerBottom returns distance + 0.05.
        if (IsOffsetTypeRecalculationNeeded(frameHostSlope, layerThickness))
        {
            double distanceFromMeasureSegmentByArea = (layerThickness / 2) * Math.Tan(frameHostSlope);
            if (ArrayFromTopBottomUtils.IsFromTop(NoggingSettings.Settings.Array1.ArrayDirection))
            {
                distanceFromMeasureSegmentByArea = -distanceFromMeasureSegmentByArea;
            }

            // Any other offset level falls through, and the distance is returned unchanged.
            ArrayNoggingOffsetType offsetType = NoggingSettings.Settings.Array1.OffsetMeasurementLevel;
            switch (offsetType)
            {
                case ArrayNoggingOffsetType.OnLayerTop:
                    {
                        return distanceFromMeasureSegment + distanceFromMeasureSegmentByArea;
                    }

                case ArrayNoggingOffsetType.OnLayerBottom:
                    {
                        return distanceFromMeasureSegment - distanceFromMeasureSegmentByArea;
                    }
            }
        }

        return distanceFromMeasureSegment;
    }

    /// <summary>
    /// 	<para>
    /// 		This method will determe if additional element offset
    /// 		need to be recalculated to be
    /// 		on top / bottom of the vertical array layer
    /// 	</para>
    /// </summary>
    public bool IsOffsetTypeRecalculationNeeded(double frameHostSlope, double layerThickness)
    {
        // A missing start or end segment, or any other exception, yields false.
        try
        {
            // A flat host or a non-positive thickness never needs recalculation.
            if (!frameHostSlope.IsDoublesEqual(0) && layerThickness > 0)
            {
                // Arrays measured from the top check the end rotation of both studs, and other
                // arrays check the start rotation. The result is true when either stud is not
                // rotated by slope.
                if (ArrayFromTopBottomUtils.IsFromTop(NoggingSettings.Settings.Array1.ArrayDirection))
                {
                    return !BeamCreator.IsEndRotateBySlope(StartSegment.SegmentBeam)
                        || !BeamCreator.IsEndRotateBySlope(EndSegment.SegmentBeam);
                }

                return !BeamCreator.IsStartRotateBySlope(StartSegment.SegmentBeam)
                       || !BeamCreator.IsStartRotateBySlope(EndSegment.SegmentBeam);
            }
        }
        catch
        {
            // ignored
        }


        return false;
    }

    public void DeleteAllBeams(Document doc)
    {
        // Removes this element's own beams and those of each nested element, but keeps the nested
        // list itself.
        this.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);

        this.NestedElements?.ForEach(x =>
        {
            x?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
        });
    }

    public List<FamilyInstance> GetAllBeams(Document doc, bool includeNested = true)
    {
        var result = this.CreatedSegment?.ProfileCurve?.GetAllBeams(doc, true);
        result ??= new List<FamilyInstance>();

        if (includeNested)
        {
            // Nested beams are read through each nested segment's GetAllBeams rather than through
            // its profile curve.
            var toAddNested = this.NestedElements?.SelectMany(x => x?.CreatedSegment?.GetAllBeams(doc) ?? Enumerable.Empty<FamilyInstance>())?.ToList();
            if (toAddNested != null && toAddNested.Any())
            {
                // Nested beams come first in the returned list, followed by this element's own
                // beams. With no nested beams, the own list is returned as is.
                toAddNested.AddRange(result);
                return toAddNested;
            }
        }
        return result;
    }

    public void RemoveNested(Document doc)
    {
        // Deletes only the nested elements' beams, leaving this element's own beams in place, then
        // drops the nested list.
        this.NestedElements?.ForEach(x =>
        {
            x?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
        });
        this.NestedElements = null;
    }
}
