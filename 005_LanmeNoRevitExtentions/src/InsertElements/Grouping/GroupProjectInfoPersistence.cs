using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils.ExtensibleStorageUtils;

namespace LanmeNo.Revit.Extentions.InsertElements.Grouping
{
    /// <summary>
    /// The members of every placed group, kept on the project information: for each group id the
    /// ids of its elements and the id of the reference plane it was placed on (-1 for none).
    /// Each group is one line "groupId;referencePlaneId;id,id,..." of a single string field.
    /// Changes reach the document only through Serialize, inside an open transaction.
    /// </summary>
    public class GroupProjectInfoPersistence
    {
        const string SchemaName = "GroupProjectInfo";
        const string FieldName = "Groups";
        static readonly Guid SchemaGuid = new Guid("14cd43eb-587d-4622-898d-62c9f80e34d5");

        readonly Document _doc;
        readonly Dictionary<string, Tuple<List<long>, long>> _groups = new Dictionary<string, Tuple<List<long>, long>>();

        /// <summary>With load, starts from the groups already stored in the document; otherwise empty.</summary>
        public GroupProjectInfoPersistence(Document doc, bool load = true)
        {
            _doc = doc;
            if (load)
                Deserialize();
        }

        /// <summary>Replaces the stored members (and reference plane) of the group.</summary>
        public void SetGroupIds(string groupId, List<ElementId> ids, long referencePlaneId = -1)
        {
            _groups[groupId] = Tuple.Create(ids.Select(id => id.Value).ToList(), referencePlaneId);
        }

        /// <summary>The element ids stored for the group; null when the group is not stored.</summary>
        public List<long> GetGroupIds(string groupId)
        {
            return groupId != null && _groups.TryGetValue(groupId, out var group) ? group.Item1 : null;
        }

        /// <summary>Every stored group: its element ids and reference plane id.</summary>
        public Dictionary<string, Tuple<List<long>, long>> GetAllGroups()
        {
            return _groups;
        }

        public void Serialize()
        {
            ProjectInfo info = _doc.ProjectInformation;
            if (info == null) return;
            Schema schema = SchemaUtils.CreateAccesSchema(SchemaName, SchemaGuid, FieldName);
            var entity = new Entity(schema);
            entity.Set(FieldName, string.Join("\n", _groups.Select(g => g.Key + ";" + g.Value.Item2 + ";" + string.Join(",", g.Value.Item1))));
            info.SetEntity(entity);
        }

        void Deserialize()
        {
            ProjectInfo info = _doc?.ProjectInformation;
            Schema schema = SchemaUtils.GetSchema(SchemaGuid);
            if (info == null || schema == null) return;
            Entity entity = info.GetEntity(schema);
            if (entity == null || !entity.IsValid()) return;
            string text = entity.Get<string>(FieldName) ?? string.Empty;
            foreach (string line in text.Split('\n'))
            {
                string[] parts = line.Split(';');
                if (parts.Length != 3 || !long.TryParse(parts[1], out long referencePlaneId)) continue;
                List<long> ids = parts[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToList();
                _groups[parts[0]] = Tuple.Create(ids, referencePlaneId);
            }
        }
    }
}
