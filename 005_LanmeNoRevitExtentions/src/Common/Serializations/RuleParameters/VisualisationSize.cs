namespace LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters
{
    /// <summary>
    /// Size in pixels of the element-type preview shown beside a rule parameter set; a set without
    /// one shows no preview.
    /// </summary>
    public class VisualisationSize
    {
        public int Width;
        public int Height;
    }
}
