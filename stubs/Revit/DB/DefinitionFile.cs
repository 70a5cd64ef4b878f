// Stands in for Revit's Autodesk.Revit.DB.DefinitionFile: a shared parameter file's groups and definitions.
// It is read from the tab-separated text file and written back whenever a group or definition is added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Autodesk.Revit.DB
{
    public class DefinitionFile
    {
        private bool _reading;

        public DefinitionFile(string filename)
        {
            Filename = filename;
            Groups = new DefinitionGroups(this);
        }

        public string Filename { get; }

        public DefinitionGroups Groups { get; }

        internal static DefinitionFile Read(string filename)
        {
            DefinitionFile file = new DefinitionFile(filename) { _reading = true };
            Dictionary<string, DefinitionGroup> groups = new Dictionary<string, DefinitionGroup>();
            foreach (string[] cells in File.ReadAllLines(filename).Select(l => l.Split('\t')))
            {
                if (cells[0] == "GROUP" && cells.Length >= 3)
                    groups[cells[1]] = file.Groups.Create(cells[2]);
                else if (cells[0] == "PARAM" && cells.Length >= 6 && groups.TryGetValue(cells[5], out DefinitionGroup group))
                    group.Definitions.Create(new ExternalDefinitionCreationOptions(cells[2], new ForgeTypeId(cells[3]))
                    {
                        GUID = Guid.Parse(cells[1]),
                        Visible = cells.Length < 7 || cells[6] != "0",
                        Description = cells.Length > 7 ? cells[7] : string.Empty,
                    });
            }
            file._reading = false;
            return file;
        }

        internal void Save()
        {
            if (_reading || string.IsNullOrEmpty(Filename)) return;
            StringBuilder text = new StringBuilder("# This is a Revit shared parameter file.\r\n# Do not edit manually.\r\n*META\tVERSION\tMINVERSION\r\nMETA\t2\t1\r\n*GROUP\tID\tNAME\r\n");
            List<DefinitionGroup> groups = Groups.ToList();
            for (int i = 0; i < groups.Count; i++) text.Append($"GROUP\t{i + 1}\t{groups[i].Name}\r\n");
            text.Append("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE\r\n");
            for (int i = 0; i < groups.Count; i++)
                foreach (ExternalDefinition d in groups[i].Definitions.OfType<ExternalDefinition>())
                    text.Append($"PARAM\t{d.GUID}\t{d.Name}\t{d.GetDataType().TypeId}\t\t{i + 1}\t{(d.Visible ? 1 : 0)}\t{d.Description}\t{(d.UserModifiable ? 1 : 0)}\r\n");
            File.WriteAllText(Filename, text.ToString(), Encoding.Unicode);
        }
    }
}
