/*
 * One persisted opening join: the uids of the openings a frame host frames as one joined opening
 * (JoinedOpeningManager keeps these in OpeningJoins).
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class JoinedOpenig
    {
        public List<string> JoinedOpenings { get; set; } = new List<string>();
    }
}
