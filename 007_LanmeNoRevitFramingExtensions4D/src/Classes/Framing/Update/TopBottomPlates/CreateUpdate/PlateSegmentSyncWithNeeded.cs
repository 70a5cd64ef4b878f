/*
 * Makes a list of existing plate segments match a needed list by length, then copies each needed
 * segment's data into the existing segment at the same index. A null needed list counts as empty,
 * so every existing segment is removed.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class PlateSegmentSyncWithNeeded
    {
        private readonly Document _doc;
        private readonly bool _canChangeProfileNodes;

        public PlateSegmentSyncWithNeeded(Document doc, bool canChangeProfileNodes)
        {
            _doc = doc;
            _canChangeProfileNodes = canChangeProfileNodes;
        }


        public void Sync<T>(List<T> existing, List<T> needed) where T : ProfileSegment
        {
            needed ??= new List<T>();
            if (existing.Count > needed.Count)
            {
                // Beams are removed before the segments leave the list. For example, with 5
                // existing and 3 needed, items 3 and 4 lose their beams and are dropped.
                existing.GetRange(needed.Count, existing.Count - needed.Count).ForEach(x => x.RemoveAllBeams(_doc));
                existing.RemoveRange(needed.Count, existing.Count - needed.Count);
            }
            else if (existing.Count < needed.Count)
            {
                // The needed instances themselves are appended, so each one later calls UpdateInfo
                // with itself.
                existing.AddRange(needed.GetRange(existing.Count, needed.Count - existing.Count));
            }

            for (var i = 0; i < existing.Count; i++)
            {
                existing[i].UpdateInfo(needed[i], _canChangeProfileNodes);
            }
        }
    }
}
