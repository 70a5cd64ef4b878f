/*
 * Kind of host a frame belongs to; WallFrame is first, so it is the enum's default value.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum FrameHostType
    {
        WallFrame,
        FloorFrame,
        RoofFrame,
        TrussFrame,
        RafterFrame,
        CltFrame,
        Invalid,
        /// <summary>
        /// The CNC export's: it works on hosts of every kind, and each export then sets the kind
        /// of its own hosts.
        /// </summary>
        HostType,
        /// <summary>A brace wall: its details face the other way (DetailsUpdaterBase).</summary>
        BRACE_WALL,
        /// <summary>A curtain wall: its plates are not rotated by slope (PlateBlockVm).</summary>
        Curtain_Wall,
        // Names the CNC export uses for the same kinds; each selection mode collects the
        // category of its kind (RoofSelection the floors, CeilingSelection the roofs).
        Wall = WallFrame, WallSelection = WallFrame,
        Floor = FloorFrame, RoofSelection = FloorFrame,
        Roof = RoofFrame, CeilingSelection = RoofFrame,
        RafterSelection = RafterFrame
    }
}
