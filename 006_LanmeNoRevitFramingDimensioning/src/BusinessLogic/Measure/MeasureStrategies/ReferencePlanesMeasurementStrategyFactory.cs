/*
 * Reference-plane strategies that differ only in which reference-plane lines of a family instance
 * they keep: lines whose reference name contains a configured text, the centre planes, or the
 * plane of one given reference type. The base class supplies the candidate lines, each with its
 * transform and projected direction. It calls GetReferencePlaneLines with the instance, so each
 * subclass can classify references through it. The left, right, top and bottom variants are fixed
 * presets of the single-plane strategy.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Linq;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;

public class SdimReferencePlaneMeasurementStrategy : ReferencePlanesMeasurementStrategy
{
    /// <summary>
    /// Lower-cased name fragments; a reference name matches if it contains any one of them.
    /// </summary>
    private readonly List<string> _validRefPlaneNames;

    public SdimReferencePlaneMeasurementStrategy(List<string> validRefPlaneNames, XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
    {
        // A null list falls back to the single fragment "sdim". An empty list is kept as given,
        // and then no name matches.
        validRefPlaneNames = validRefPlaneNames ?? new List<string>() { "sdim" };
        _validRefPlaneNames = validRefPlaneNames.Select(x => x.ToLower()).ToList();
    }

    protected override List<(Line, (Transform Transform, XYZ MeasureViewDirection))> GetReferencePlaneLines(IEnumerable<(Line, (Transform Transform, XYZ MeasureViewDirection))> lines, FamilyInstance fi)
    {
        // Both sides are lower-cased, so the match is a case-insensitive substring test. With the
        // default filter a plane named "SDIM_Left" matches, and a plane with a null name never
        // does.
        Predicate<string> isNameValid = name => name != null && _validRefPlaneNames.Any(nameFilter => name.Contains(nameFilter));

        return lines.Where(x => isNameValid(fi.GetReferenceName(x.Item1.Reference)?.ToLower())).ToList();
    }

    /// <summary>
    /// Returning false tells the base class to use every matching plane rather than only the most
    /// distant ones.
    /// </summary>
    protected override bool MeasureOnlyMostDistantPlanes()
    {
        return false;
    }
}

public class CenterReferencePlaneMeasurementStrategy : ReferencePlanesMeasurementStrategy
{
    public CenterReferencePlaneMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
    {
    }

    protected override List<(Line, (Transform Transform, XYZ MeasureViewDirection))> GetReferencePlaneLines(IEnumerable<(Line, (Transform Transform, XYZ MeasureViewDirection))> lines, FamilyInstance fi)
    {
        // Keeps every line whose reference the instance reports as a centre reference plane, which
        // may be more than one.
        return lines.Where(x => fi.GetReferenceType(x.Item1.Reference).IsCenterReferencePlane()).ToList();
    }
}

public class SingleReferencePlaneMeasurementStrategy : ReferencePlanesMeasurementStrategy
{
    /// <summary>
    /// The one reference type this strategy accepts; it is fixed at construction.
    /// </summary>
    private readonly FamilyInstanceReferenceType _familyInstanceReferenceType;
    public SingleReferencePlaneMeasurementStrategy(FamilyInstanceReferenceType familyInstanceReferenceType, XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) :
        base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
    {
        _familyInstanceReferenceType = familyInstanceReferenceType;
    }

    protected override List<(Line, (Transform Transform, XYZ MeasureViewDirection))> GetReferencePlaneLines(IEnumerable<(Line, (Transform Transform, XYZ MeasureViewDirection))> lines, FamilyInstance fi)
    {
        // Uses exact equality on the reference type, so an instance with no plane of this type
        // yields an empty list.
        return lines.Where(x => fi.GetReferenceType(x.Item1.Reference) == _familyInstanceReferenceType).ToList();
    }
}

/// <summary>
/// Presets that bind the single-plane strategy to the Left, Right, Top or Bottom reference type;
/// they add no behaviour of their own.
/// </summary>
public class LeftReferencePlaneMeasurementStrategy : SingleReferencePlaneMeasurementStrategy
{
    public LeftReferencePlaneMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) : base(FamilyInstanceReferenceType.Left, measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
    {
    }
}

public class RightReferencePlaneMeasurementStrategy : SingleReferencePlaneMeasurementStrategy
{
    public RightReferencePlaneMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) : base(FamilyInstanceReferenceType.Right, measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
    {
    }
}

public class TopReferencePlaneMeasurementStrategy : SingleReferencePlaneMeasurementStrategy
{
    public TopReferencePlaneMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) : base(FamilyInstanceReferenceType.Top, measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
    {
    }
}

public class BottomReferencePlaneMeasurementStrategy : SingleReferencePlaneMeasurementStrategy
{
    public BottomReferencePlaneMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) : base(FamilyInstanceReferenceType.Bottom, measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
    {
    }
}
