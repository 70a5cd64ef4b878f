/*
 * ElementFilter lists the fields and groups a layout can use and names the XML file where the
 * chosen ones are kept. The chosen subset goes into SerializationName, taken either from two
 * checkable ListViews or from a ready ElementFilterSelected. The full lists go to the same name
 * prefixed with "all_". The matching Deserialize methods read both back through ApplicationData,
 * and ContentController uses SerializeSelected to store a selection it has trimmed.
 */
#define DESKTOP

using System;
using System.Collections.Generic;

using System.Windows.Forms;

using LanmeNo.Utilities.AppDomainUtils;

using System.Xml.Serialization;

using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataSerializations
{
    public class ElementFilter
    {
        public string SerializationName;
        public List<Field> Fields;
        public List<Group> Groups;

        /// <summary>
        /// Kept out of the XML when an ElementFilter itself is serialized.
        /// </summary>
        [XmlIgnore]
        public ElementFilterSelected Selection;

        public void Save() {
        }

        public static ElementFilter Load(string filename)
        {
            ElementFilter ef = null;
            ef.SerializationName = filename;

            return null;
        }

        /// <summary>
        /// Matches names exactly and case-sensitively; the first match wins and null means none.
        /// Fields must be set, or the loop throws.
        /// </summary>
        public Field GetField(string name)
        {
            foreach (Field field in Fields)
            {
                if (field.Name == name)
                    return field;
            }

            return null;
        }

        /// <summary>
        /// Same lookup over Groups, which must likewise be set.
        /// </summary>
        public Group GetGroup(string name)
        {
            foreach (Group group in Groups)
            {
                if (group.Name == name)
                    return group;
            }

            return null;
        }

        /// <summary>
        /// Read errors are caught and give null.
        /// </summary>
        public ElementFilterSelected DeserializeSelected()
        {
            try
            {
                ElementFilterSelected filterSelected = ApplicationData.DeserializeXml(typeof(ElementFilterSelected), SerializationName) as ElementFilterSelected;

                return filterSelected;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Unlike DeserializeSelected, this has no catch, so a read error reaches the caller.
        /// </summary>
        public ElementFilterSelected DeserializeAllFields()
        {
            ElementFilterSelected filterSelected = ApplicationData.DeserializeXml(typeof(ElementFilterSelected), "all_" + SerializationName) as ElementFilterSelected;

            return filterSelected;
        }

        /// <summary>
        /// Each item's Tag must hold the field or group name as a string. For example, checked
        /// field items at positions 0 and 3 give Fields [tag0, tag3] and Indexes [0, 3]; group
        /// positions are not kept.
        /// </summary>
        public void SerializeSelected(ListView listViewFields, ListView listViewGroups)
        {
            ElementFilterSelected filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            filterSelected.Groups = new List<string>();
            filterSelected.Indexes = new List<int>();

            foreach (ListViewItem item in listViewFields.Items)
            {
                if (item.Checked)
                {
                    filterSelected.Fields.Add((string)item.Tag);
                    filterSelected.Indexes.Add(item.Index);
                }
            }

            foreach (ListViewItem item in listViewGroups.Items)
            {
                if (item.Checked)
                {
                    filterSelected.Groups.Add((string)item.Tag);
                }
            }

            ApplicationData.SerializeXml(filterSelected, SerializationName);
        }

        public void SerializeSelected(ElementFilterSelected filterSelected)
        {
            ApplicationData.SerializeXml(filterSelected, SerializationName);
        }

        /// <summary>
        /// Stores every item whatever its check state and leaves Indexes null. It writes to the
        /// "all_" file, so the selection file is untouched.
        /// </summary>
        public void SerializeAllFields(ListView listViewFields, ListView listViewGroups)
        {
            ElementFilterSelected filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            filterSelected.Groups = new List<string>();

            foreach (ListViewItem item in listViewFields.Items)
            {
                filterSelected.Fields.Add((string)item.Tag);
            }

            foreach (ListViewItem item in listViewGroups.Items)
            {
                filterSelected.Groups.Add((string)item.Tag);
            }

            ApplicationData.SerializeXml(filterSelected, "all_" + SerializationName);
        }
    }
}
