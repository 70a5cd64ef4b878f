namespace LanmeNo.Revit.FramingExtensions4D.Resources.ML
{
    /// <summary>The ml codes of the Smart Assemblies texts.</summary>
    public static class SmartAssemblies
    {
        public const string warnTitleBlockNotFoundInCurentProject = "warnTitleBlockNotFoundInCurentProject";

        public const string warnTagElementsFailed = "warnTagElementsFailed";
    }
}
