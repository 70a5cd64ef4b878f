namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.IncludeInAssembly
{
    // which families of the assembly's members go into the assembly too.
    public enum IncludeInAssemblyType
    {
        None,
        LeaveAsItIs,
        NestedFamilies,
        HostedFamilies,
        NestedAndHostedFamilies
    }
}
