/*
 * The planes bounding an opening's framing on its sides (SideBounds) and the planes bounding
 * its cripples (CrippleBounds), with the opening; studs between openings are placed outside them.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.WorkshopDrawings.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.Bounds
{
    public class OpeningSideBounds
    {
        public OpeningSideBounds(TwoBoundingPlanes sideBounds, TwoBoundingPlanes crippleBounds, FrameOpening fOpening)
        {
            SideBounds = sideBounds;
            CrippleBounds = crippleBounds;
            FOpening = fOpening;
        }

        public TwoBoundingPlanes SideBounds { get; }

        public TwoBoundingPlanes CrippleBounds { get; }

        /// <summary>The opening bounded; null for the bounds between two openings.</summary>
        public FrameOpening FOpening { get; }
    }
}
