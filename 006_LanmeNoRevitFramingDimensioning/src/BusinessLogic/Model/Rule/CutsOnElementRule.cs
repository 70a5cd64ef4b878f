/*
 * Defines the settings for measuring a single element: total dimensions in each direction and the
 * side each goes on, a base offset, a display model for the dimension style, and nested settings
 * for openings and cuts. Each new rule gets a fresh Guid and a fixed default name, so
 * default-constructed rules never share an ID.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Config;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using System;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public class CutsSettings
    {
        public bool IncludeCuts { get; set; } = true;

        public double BaseOffset { get; set; } = 0.5;

        public CutsSettings()
        {
            // The constructor repeats the initializer values, so cuts start included with an
            // offset of 0.5 either way.
            IncludeCuts = true;
            BaseOffset = 0.5;
        }
    }

    public class ElementMeasureRule : IConfiguration
    {
        public Guid ID { get; set; }
        public string Name { get; set; }

        #region Base Measure Details
        public bool MeasureVerticalTotal { get; set; } = true;
        public bool MeasureHorizontalTotal { get; set; } = true;
        /// <summary>
        /// The horizontal total's side is a vertical direction, Top by default, and the vertical
        /// total's side is a horizontal one, Right by default.
        /// </summary>
        public Model.Enumerations.VerticalDirection HorizontalTotalDimensionSide { get; set; } = Model.Enumerations.VerticalDirection.Top;
        public Model.Enumerations.HorizontalDirection VerticalTotalDimensionSide { get; set; } = Model.Enumerations.HorizontalDirection.Right;

        public double BaseOffset { get; set; } = 1.5;

        public LanmeNo.Common.Model.DisplayModel DimensionType { get; set; } = new LanmeNo.Common.Model.DisplayModel();
        #endregion


        public OpeningSettings OpeningSettings { get; set; } = new OpeningSettings();

        public CutsSettings CutsSettings { get; set; } = new CutsSettings();

        public ElementMeasureRule()
        {
            ID = Guid.NewGuid();
            Name = "Default Element Configuration";
        }
    }
}
