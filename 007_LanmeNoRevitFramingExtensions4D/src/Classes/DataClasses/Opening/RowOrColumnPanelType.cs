/*
 * How sheathing panels over an opening's cripples are laid: in rows or in columns.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum RowOrColumnPanelType
    {
        Row,
        Column
    }
}
