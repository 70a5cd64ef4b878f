/*
 * Lists rebar directions: horizontal, vertical, diagonal and from the viewer.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.WorkshopDrawings.Dimensioning.Rebar
{
    public enum DirectionOfRebars
    {
        Horizontal,
        Vertical,
        Diagonal,
        FromViewer
    }
}
