namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// What a virtual grid places: supply or return air terminals (Diffuser, Diffuser_Xy with
    /// separate X/Y spacing), terminals laid out by spacing, or sprinklers.
    /// </summary>
    public enum VirtualGridType
    {
        Return,
        Supply,
        Diffuser,
        Diffuser_Xy,
        Spacing,
        Sprinkler
    }
}
