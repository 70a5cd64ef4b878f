namespace LanmeNo.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// Where a field stands by default in one of its groups: the group's name and the field's
    /// position among the group's fields.
    /// </summary>
    public class FieldOrderIndex
    {
        public string fieldGroupAppearance;
        public int orderIndexInGroup;
    }
}
