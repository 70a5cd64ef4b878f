namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// What the assembly view settings window shows for the tool that opens it: the tool's name, whether the
    /// configuration selector is shown and whether the dimensioning window may be opened from it.
    /// </summary>
    public class AssemblyViewConfigVisibility
    {
        public string ToolName { get; set; }

        public bool MultiConfigurationVisible { get; set; }

        public bool ShowDimensionigWindow { get; set; }

        /// <summary>
        /// Whether the smart assemblies tools also show the tab of the assembly's detail views.
        /// </summary>
        public bool DetailsViewTabVisible { get; set; }
    }
}
