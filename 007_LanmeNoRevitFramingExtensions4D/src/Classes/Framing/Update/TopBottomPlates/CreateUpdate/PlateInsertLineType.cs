namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// Which line of a top or bottom profile segment's plates an insert curve is taken at: the bottom of the
    /// first plate, or the centre of the last plate other members can connect to.
    /// </summary>
    public enum PlateInsertLineType
    {
        FirstBeamBottom,
        LastConnectableBeamCenter
    }
}
