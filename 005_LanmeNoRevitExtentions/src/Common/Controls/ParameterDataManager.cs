using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils.ExtensibleStorageUtils;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Column tooltips of parameters (what a parameter means), kept per category and parameter name
    /// in the document's project information, so every browser on that document shows them.
    /// </summary>
    public class ParameterDataManager
    {
        private const string SchemaGuid = "5B2E7C1A-93D4-4F6E-8A0B-2C7D9E41F3A6";
        private const string FieldName = "ParameterData";

        private readonly Document _document;
        private readonly HashSet<long> _categoryIds;
        // category id -> parameter name -> tooltip
        private readonly Dictionary<long, Dictionary<string, string>> _toolTips = new Dictionary<long, Dictionary<string, string>>();

        private ParameterDataManager(Document document, HashSet<long> categoryIds)
        {
            _document = document;
            _categoryIds = categoryIds;
        }

        /// <summary>The tooltips stored in the active document, for all categories.</summary>
        public static ParameterDataManager Init(UIApplication uiApp)
        {
            return Init(uiApp, null);
        }

        /// <summary>The tooltips stored in the active document; SetToolTips uses only those of the given categories.</summary>
        public static ParameterDataManager Init(UIApplication uiApp, Dictionary<long, Category> categories)
        {
            Document document = uiApp?.ActiveUIDocument?.Document;
            ParameterDataManager manager = new ParameterDataManager(document, categories == null ? null : new HashSet<long>(categories.Keys));
            manager.Deserialize();
            return manager;
        }

        /// <summary>Stores the column's tooltip for its parameter in the category (call Serialize to save).</summary>
        public void UpdateParameterToolTip(DataGridViewColumn column, BuiltInCategory category)
        {
            if (column == null || string.IsNullOrEmpty(column.Name))
            {
                return;
            }
            long categoryId = (long)category;
            if (!_toolTips.TryGetValue(categoryId, out Dictionary<string, string> parameters))
            {
                parameters = new Dictionary<string, string>();
                _toolTips.Add(categoryId, parameters);
            }
            parameters[column.Name] = column.ToolTipText ?? "";
        }

        /// <summary>Gives each grid column the stored tooltip of its parameter.</summary>
        public void SetToolTips(ref DataGridView dataGridView)
        {
            if (dataGridView == null)
            {
                return;
            }
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                foreach (KeyValuePair<long, Dictionary<string, string>> category in _toolTips)
                {
                    if (_categoryIds != null && !_categoryIds.Contains(category.Key))
                    {
                        continue;
                    }
                    if (category.Value.TryGetValue(column.Name, out string toolTip) && !string.IsNullOrEmpty(toolTip))
                    {
                        column.ToolTipText = toolTip;
                        break;
                    }
                }
            }
        }

        /// <summary>Saves the tooltips to the document's project information (inside a transaction).</summary>
        public void Serialize()
        {
            if (_document == null || _document.ProjectInformation == null)
            {
                return;
            }
            StringBuilder data = new StringBuilder();
            foreach (KeyValuePair<long, Dictionary<string, string>> category in _toolTips)
            {
                foreach (KeyValuePair<string, string> parameter in category.Value)
                {
                    data.Append(category.Key).Append('\t').Append(Escape(parameter.Key)).Append('\t').Append(Escape(parameter.Value)).Append('\n');
                }
            }
            SchemaUtils.SetStringSchemaEntity(_document.ProjectInformation, data.ToString(), MySchema.ParameterDataManagerSchemaData.SchemaName, SchemaGuid, FieldName);
        }

        private void Deserialize()
        {
            if (_document == null || _document.ProjectInformation == null)
            {
                return;
            }
            Schema schema = SchemaUtils.GetSchema(new Guid(SchemaGuid));
            string data = schema == null ? null : SchemaUtils.GetEntityValueString(schema, _document.ProjectInformation, FieldName);
            if (string.IsNullOrEmpty(data))
            {
                return;
            }
            foreach (string line in data.Split('\n'))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3 || !long.TryParse(parts[0], out long categoryId))
                {
                    continue;
                }
                if (!_toolTips.TryGetValue(categoryId, out Dictionary<string, string> parameters))
                {
                    parameters = new Dictionary<string, string>();
                    _toolTips.Add(categoryId, parameters);
                }
                parameters[Unescape(parts[1])] = Unescape(parts[2]);
            }
        }

        private static string Escape(string text)
        {
            return (text ?? "").Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    i++;
                    result.Append(text[i] == 't' ? '\t' : text[i] == 'n' ? '\n' : text[i]);
                }
                else
                {
                    result.Append(text[i]);
                }
            }
            return result.ToString();
        }
    }
}
