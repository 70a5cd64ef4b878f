/*
 * The joins between neighbouring openings of a joined opening, as last calculated, left to right.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class JoinedOpeningInBetweens
    {
        public List<InBetweenVerticalOpeningJoin> InBetweens { get; set; } = new List<InBetweenVerticalOpeningJoin>();
    }
}
