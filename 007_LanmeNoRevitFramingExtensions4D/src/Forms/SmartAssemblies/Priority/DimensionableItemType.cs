/*
 * Classifies what can be dimensioned, such as hosted elements, openings, holes, cuts, rebar,
 * masses and grids. The values are distinct powers of two, so several kinds fit in one value with
 * bitwise OR and each is tested with AND; for example, HostedElements | Openings gives 3.
 */
using LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public enum DimensionableItemType
    {
        // ReSharper disable once UnusedMember.Global
        Unknown = 0,
        [Localized("xx", "Hosted Concrete Element")]
        HostedElements = 1,
        [Localized("xx", "Opening")]
        Openings = 2,
        [Localized("xx", "Hole")]
        ClosedLoopHoles = 4,
        [Localized("xx", "Total Dimension")]
        TotalDimenison = 8,
        [Localized("xx", "Standard Cut")]
        CutOpeningByDepth = 16,
        /// <summary>
        /// The value 64 comes after 16, so bit 32 matches no member; likewise 256, 512 and 1024
        /// fall between CutHole and Rebar.
        /// </summary>
        [Localized("xx", "NonStandard Cut")]
        CutOpeningNonStandart = 64,
        [Localized("xx", "Partial Cut")]
        CutHole = 128,
        [Localized("xx", "Rebar Bars")]
        Rebar = 2048,
        [Localized("xx", "Sweep")]
        HostedMasses = 4096,
        [Localized("xx", "Gravity Point")]
        GravityPoint = 8192,
        [Localized("xx", "Hosted Metal Element")]
        HostedSteelElements = 16384,
        [Localized("xx", "Grid")]
        Grid = 32768,
        [Localized("xx", "Smart Dimensions")]
        SmartDimensions = 65536
    }
}
