/*
 * What a side offset of a nailing line is measured from: the sheet's edge (None) or the axis of
 * the wall's member under it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public enum NailingLinePosition
    {
        None,
        FromWallAxe
    }
}
