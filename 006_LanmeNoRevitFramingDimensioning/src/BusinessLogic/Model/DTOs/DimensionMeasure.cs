using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class DimensionMeasure
    {
        public DimensionMeasure(Measurement measurement, DimensionType dimensionType, FamilySymbol tagType,
            SplitDimensionOnEqualitySettings splitSettings)
        {
            this.Measurement = measurement;
            this.DimensionType = Maybe<DimensionType>.Some(dimensionType);
            this.TagType = Maybe<FamilySymbol>.Some(tagType);
            this.SplitSettings = splitSettings;
        }

        /// <summary>
        /// Gets the measurement.
        /// </summary>
        /// <value>
        /// The measurement.
        /// </value>
        public Measurement Measurement { get; private set; }

        /// <summary>
        /// Gets the type of the dimension.
        /// </summary>
        /// <value>
        /// The type of the dimension.
        /// </value>
        public Maybe<DimensionType> DimensionType { get; private set; }

        public Maybe<FamilySymbol> TagType { get; private set; }

        public SplitDimensionOnEqualitySettings SplitSettings { get; set; }
    }
}
