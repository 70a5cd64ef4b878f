/*
 * What the hip/valley inserter placed on one roof: the roof's unique id and the members placed on it, kept
 * in a data storage element (HipValleyPeristance) so that a later run can replace them and the delete
 * commands can find the members placed together. Written from its callers (HipValleyInserterForMultiRoofs,
 * HipValleyInserter).
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyInsertedData
    {
        public string HostUid { get; set; }

        public List<HipValleyInsertedBeam> InsertedHipValleyBeams { get; set; } = new List<HipValleyInsertedBeam>();

        public DataStorage Persist(Document doc, DataStorage dataStorage)
        {
            return HipValleyPeristance.Save(doc, dataStorage, this);
        }

        /// <summary>
        /// Deletes the placed members whose kind passes the filter and forgets them.
        /// </summary>
        public void DeleteAllBeams(Document doc, Predicate<RoofBeamType> roofBeamTypeFilter)
        {
            for (int i = InsertedHipValleyBeams.Count - 1; i >= 0; i--)
            {
                if (roofBeamTypeFilter(InsertedHipValleyBeams[i].BeamType))
                {
                    DocumentUtils.DeleteElement(doc, InsertedHipValleyBeams[i].BeamUid);
                    InsertedHipValleyBeams.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// The records of roofs no longer in the document: their members and their data storage elements are
        /// deleted.
        /// </summary>
        public static void DeleteWithInvalidHostUid(Document doc)
        {
            foreach (DataStorageAndEntityAndValue<HipValleyInsertedData> data in
                     HipValleyPeristance.GetAllDataStoragesWithEntities<HipValleyInsertedData>(doc))
            {
                if (!string.IsNullOrEmpty(data.Value.HostUid) && doc.GetElement(data.Value.HostUid) != null)
                {
                    continue;
                }

                data.Value.DeleteAllBeams(doc, x => true);
                DocumentUtils.DeleteElement(data.StorageAndEntity.DataStorage);
            }
        }
    }
}
