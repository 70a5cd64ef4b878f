/*
 * Defines Field, one column a layout can show: its Name, the mlCode of its caption, the caption
 * itself and the names of the groups it belongs to.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.Common.Controls.DataSerializations
{
    public class Field
    {
        public string Name;
        public string mlCode;
        public string Caption;
        public List<string> GroupCollection;
        /// <summary>The field's default position within each group it appears in.</summary>
        public List<FieldOrderIndex> fieldOrderIndex = new List<FieldOrderIndex>();
    }
}
