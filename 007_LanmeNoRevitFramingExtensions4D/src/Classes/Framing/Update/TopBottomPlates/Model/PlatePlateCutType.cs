namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    /// <summary>
    /// Which of a top and a bottom plate that meet cuts the other, if either.
    /// </summary>
    public enum PlatePlateCutType
    {
        None,
        TopPlateCutsBottomPlate,
        BottomPlateCutsTopPlate
    }
}
