/*
 * A group of braces between two boundary studs, placed as its settings say; its items are the
 * members placed.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroup
    {
        public BraceGroup()
        {
        }

        public BraceGroup(BraceGroupSettings settings, BraceGroupBoundary boundary)
        {
            Settings = settings;
            Boundary = boundary;
        }

        public BraceGroupSettings Settings { get; set; }

        public BraceGroupBoundary Boundary { get; set; }

        public List<BraceGroupItem> Items { get; set; } = new List<BraceGroupItem>();

        /// <summary>
        /// A group stands while both its boundary studs do.
        /// </summary>
        public bool IsValid(Document doc)
        {
            return Boundary?.Boundary1?.GetSegmentBeamAndRefreshInfo(doc) != null &&
                   Boundary.Boundary2?.GetSegmentBeamAndRefreshInfo(doc) != null;
        }

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return Items.SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        public void RemoveAllBeams(Document doc)
        {
            foreach (var item in Items)
            {
                item.RemoveAllBeams(doc);
            }
        }
    }
}
