using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// A saved sort and tree filter of the modify browser: the sort columns, and the tree path as
    /// grouping field / value pairs (the rows shown are those under that tree node).
    /// </summary>
    public class SortFilterSerialization2
    {
        public List<string> Sort = new List<string>();
        public List<KeyValue> RowFilter = new List<KeyValue>();

        /// <summary>
        /// True when the element lies under the saved tree node: for every pair its value of the field
        /// (an ElementInfoCS field, else the element's parameter) equals the pair's value; an empty
        /// value matches an element without a value.
        /// </summary>
        public bool CheckElement(ElementInfoCS elementInfo)
        {
            if (RowFilter == null)
            {
                return true;
            }
            foreach (KeyValue keyValue in RowFilter)
            {
                string value = GetValue(elementInfo, keyValue.Key) ?? "";
                if (!string.Equals(value, keyValue.Value ?? "", StringComparison.Ordinal))
                {
                    return false;
                }
            }
            return true;
        }

        private static string GetValue(ElementInfoCS elementInfo, string fieldName)
        {
            if (elementInfo == null || string.IsNullOrEmpty(fieldName))
            {
                return null;
            }
            FieldInfo field = typeof(ElementInfoCS).GetField(fieldName.Replace(" ", ""), BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                return field.GetValue(elementInfo)?.ToString();
            }
            Parameter parameter = elementInfo.Element?.LookupParameter(fieldName);
            if (parameter == null || !parameter.HasValue)
            {
                return null;
            }
            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }
    }
}
