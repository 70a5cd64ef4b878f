/*
 * Measures a member's overall length through a size strategy whose provider turns each measurable
 * into one measurement placed on the chosen side.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using Autodesk.Revit.DB;
using System;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;

public class LengthMeasurementStrategy : SizeMeasurementStrategy
{
    /// <summary>
    /// By default the provider calls GetHorizontalTotal with a null argument; the second
    /// constructor lets a caller supply a different provider.
    /// </summary>
    public LengthMeasurementStrategy(MeasureSide side) : base(side, sizeProvider: e => e.GetHorizontalTotal(null)) { }

    public LengthMeasurementStrategy(MeasureSide side, Func<ElementMeasureBase, Measurement> sizeProvider) : base(side, sizeProvider) { }
}
