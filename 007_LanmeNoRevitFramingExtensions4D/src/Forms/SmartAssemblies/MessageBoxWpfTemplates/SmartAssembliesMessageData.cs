namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates
{
    /// <summary>
    /// The fields a smart-assemblies message fills in (Zero to Five, in the order its text names them), the template it is
    /// shown with (Tag) and whether the assembly may take the desired name; handed to the message box as its template data.
    /// </summary>
    public class SmartAssembliesMessageData
    {
        public string Tag { get; set; }
        public string Zero { get; set; }
        public string One { get; set; }
        public string Two { get; set; }
        public string Three { get; set; }
        public string Four { get; set; }
        public string Five { get; set; }
        public bool AssemblyNameCanBeSetToDesired { get; set; }
    }
}
