/*
 * The brace groups of a frame and the settings new groups take.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    /// <summary>
    /// Holds a frame's brace groups and the settings that new groups start from.
    /// </summary>
    public class BraceGroupManager
    {
        public BraceGroupManager()
        {
        }

        public BraceGroupManager(BraceGroupSettings settings)
        {
            Settings = settings;
        }

        public BraceGroupSettings Settings { get; set; }

        /// <summary>
        /// Starts as an empty list rather than null, so GetAllBeams works on a fresh manager.
        /// </summary>
        public List<BraceGroup> Groups { get; set; } = new List<BraceGroup>();

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            // Flattens the beams of every item of every group into one list; no groups gives an
            // empty list.
            return Groups.SelectMany(x => x.GetAllBeams(doc)).ToList();
        }
    }
}
