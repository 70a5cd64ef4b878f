namespace LanmeNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses
{
    /// <summary>
    /// How the height of a room's wall surface is taken: from the room, from the lesser of room and wall, or up to the ceiling.
    /// </summary>
    public enum WallCalculationMetod
    {
        Room = 1,
        LessWall = 2,
        CeilingHeight = 3
    }
}
