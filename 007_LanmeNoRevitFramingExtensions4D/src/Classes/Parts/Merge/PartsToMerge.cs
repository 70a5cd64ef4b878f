/*
 * The groups of parts chosen to be merged in one round, each part in one group at most, and their
 * merging in the document.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Merge
{
    public class PartsToMerge
    {
        private readonly List<List<ElementId>> _groups = new List<List<ElementId>>();

        public bool IsAlreadyInMerge(ElementId partId)
        {
            return _groups.Any(g => g.Contains(partId));
        }

        /// <summary>Puts the two parts into one group, joining the group one of them is already in.</summary>
        public void MergeParts(ElementId partId1, ElementId partId2)
        {
            var group = _groups.FirstOrDefault(g => g.Contains(partId1) || g.Contains(partId2));
            if (group == null)
            {
                group = new List<ElementId>();
                _groups.Add(group);
            }

            if (!group.Contains(partId1)) group.Add(partId1);
            if (!group.Contains(partId2)) group.Add(partId2);
        }

        /// <summary>Merges each group that the document allows to merge; true when any group was merged.</summary>
        public bool MergePartsRevit(Document doc)
        {
            var merged = false;
            foreach (var group in _groups)
            {
                try
                {
                    if (PartUtils.ArePartsValidForMerge(doc, group))
                    {
                        PartUtils.CreateMergedPart(doc, group);
                        merged = true;
                    }
                }
                catch
                {
                    // a group that can't be merged is left as it is
                }
            }

            return merged;
        }
    }
}
