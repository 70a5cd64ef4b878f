namespace LanmeNo.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>Column names a data-reader table carries.</summary>
    public static class DataReaderGlobalParameters
    {
        /// <summary>The hidden column that keeps each row's own id while the grid is regrouped.</summary>
        public const string columnName_Guid = "guid";

        /// <summary>A column whose name holds this is an identifying column: shown read-only.</summary>
        public const string header_ID = "ID";
    }
}
