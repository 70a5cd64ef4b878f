using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Dimensioning
{
    /// <summary>
    /// Creates the Revit dimensions of a measurement in a view, in the dimension type it holds.
    /// </summary>
    public interface IDimensioner
    {
        DimensionType DimensionType { get; set; }

        IList<Dimension> CreateDimension(View view, MeasurementBase measurement);
    }
}
