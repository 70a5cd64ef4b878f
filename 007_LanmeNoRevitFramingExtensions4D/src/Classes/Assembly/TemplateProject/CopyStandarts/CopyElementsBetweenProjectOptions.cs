namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.CopyStandarts
{
    /// <summary>What a copy from the template project does with a same-named element already in the project.</summary>
    public enum CopyElementsBetweenProjectOptions
    {
        DoNotOverwriteExisting,
        DeleteExisting,
        RenameExisting
    }
}
