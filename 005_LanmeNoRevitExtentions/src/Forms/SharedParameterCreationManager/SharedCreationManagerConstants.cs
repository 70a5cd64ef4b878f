/*
 * Holds the column keys of the shared-parameter DataTable and turns them into captions. Those
 * captions come from Localization where a key is mapped and fall back to the raw column name
 * otherwise.
 */
using Ac.Mui;

namespace LanmeNo.Revit.Extentions.Forms.SharedParameterCreationManager
{
    /// <summary>
    /// The columns of the shared-parameter table (SharedParameterCreationManagerData.ToDataTable)
    /// and the captions they are offered under.
    /// </summary>
    public static class SharedCreationManagerConstants
    {
        /// <summary>
        /// These strings are the DataTable column names and also the field names stored in the
        /// saved grouping selection. Changing one changes which table column and which saved choice
        /// it matches.
        /// </summary>
        public const string column_Selected = "Selected";
        public const string column_FileName = "FileName";
        public const string column_Group = "Group";
        public const string column_ParameterName = "ParameterName";
        public const string column_ParameterType = "ParameterType";
        public const string column_ParameterGroup = "ParameterGroup";
        public const string column_ParameterUnits = "ParameterUnits";
        public const string column_ParameterValue = "ParameterValue";
        public const string column_IsInstance = "IsInstance";
        public const string column_GUID = "guid";
        public const string column_ParameterDefinition = "ParameterDefinition";
        public const string column_FilePath = "FilePath";
        public const string column_BuiltInUnits = "BuiltInUnits";
        public const string column_BuiltInType = "BuiltInType";
        public const string column_BuiltInStorageType = "BuiltInStorageType";

        /// <summary>The name a column is chosen under in the column chooser: its own.</summary>
        public static string GetColumnName(string columnName)
        {
            return columnName;
        }

        /// <summary>The localized caption of a column (the grid's header texts), or its name.</summary>
        public static string GetGlobalCaptionName(string columnName)
        {
            // Only nine columns have a caption key; the units and value columns use "columnHeader"
            // keys rather than "globalCaption" ones. GUID, definition, file path and the built-in
            // columns map to null.
            string key = columnName switch
            {
                column_FileName => "globalCaptionFileName",
                column_Group => "globalCaptionGroup",
                column_ParameterName => "globalCaptionParameterName",
                column_ParameterType => "globalCaptionParameterType",
                column_ParameterGroup => "globalCaptionParameterGroup",
                column_ParameterUnits => "columnHeaderParameterUnits",
                column_ParameterValue => "columnHeaderParameterValue",
                column_IsInstance => "globalCaptionIsInstance",
                column_Selected => "globalCaptionSelected",
                _ => null
            };
            // An unmapped column returns its own name, e.g. "FilePath" gives "FilePath". Mapped
            // ones pass the name as the default text, as the dialogs pass "OK".
            return key == null ? columnName : Localization.GetString(key, columnName);
        }
    }
}
