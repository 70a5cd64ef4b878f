namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Where FormAddSharedParameter's parameter is defined: in the general shared parameter file,
    /// or (UseGeneral false) in File under Group.
    /// </summary>
    public class AddSharedParameterSettings
    {
        public bool UseGeneral = true;
        public string File;
        public string Group;
    }
}
