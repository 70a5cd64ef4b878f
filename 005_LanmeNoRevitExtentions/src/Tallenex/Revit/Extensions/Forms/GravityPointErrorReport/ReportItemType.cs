namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    /// <summary>
    /// What a report line says about an assembly: AssemblyCreated marks a plain success (such lines
    /// are counted, not listed); every other value is a warning of the kind its name tells.
    /// </summary>
    public enum ReportItemType
    {
        AssemblyCreated,
        NoAssemblyRotationTransformSet,
        AssemblyTypeNameWasNotUnque,
        AssemblyNameAlreadyExisted,
        AssemblyViewCreationNotAllowed,
        CalculateAssemblyWeightFailed,
        MainElementHasNoMaterial,
        MainElementMaterialDoesNotMatchAnyFaceMaterial,
        SettingAssemblyViewNameFailed,
        TitleBlockNotFoundInCurentProject,
        SheetNumberWasNotUnique,
        CannotFindViewConfigurationInAssemblyConfig,
        ViewTemplateNotFoundInCurrentProject,
        SheetTemplatesContainsSameView,
        DimensonTypeNotFoundnCurrentProject,
        TagElementsFailed
    }
}
