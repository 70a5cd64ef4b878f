namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>What the insert rules share: the distance within which two points count as one.</summary>
    internal static class App
    {
        public const double tolerance = 0.0001;
    }
}
