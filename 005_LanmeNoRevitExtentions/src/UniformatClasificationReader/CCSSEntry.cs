namespace LanmeNo.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>An entry of the CCS space function classification; its code is the space class code.</summary>
    public class CCSSEntry : UniformatEntry
    {
        public string SpaceClassCode => GetValue(GlobalParameters.column_CCSSpaceClassCode);
    }
}
