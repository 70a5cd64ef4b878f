namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>
    /// How marks are numbered: Standard numbers the kinds of element one after another;
    /// sub-numbering numbers the groups the first sort parameter makes and, within each, its kinds
    /// ("2.3").
    /// </summary>
    public enum SMNumberingType
    {
        Standard,
        StructuralSubnumberingAndMarking,
        WallSubnumberingAndMarking
    }
}
