/*
 * Lists positions of a rebar's plane as seen from the view.
 */
namespace LanmeNo.WorkshopDrawings.Dimensioning.Rebar
{
    public enum RebarPlanePossitionFromViewPerspective
    {
        Horizontal,
        Vertical,
        FrontBack,
        Diagonal
    }
}
