namespace LanmeNo.Revit.Extentions.UniformatClasificationReader
{
    /// <summary>
    /// The classification files of the library and the names of their columns. A file is a text
    /// table: a header row of column names, then one row an entry, the cells parted by tabs or
    /// semicolons.
    /// </summary>
    public static class GlobalParameters
    {
        public const string File_uniformatClassification = "UniformatClassification.txt";
        public const string File_omniClassClassification = "OmniClassClassification.txt";
        public const string File_CCSSpaceFunctionClassification = "CCSSpaceFunctionClassification.txt";

        /// <summary>The column of an entry's code; in a tree the parent of a code is the longest other code it starts with.</summary>
        public const string Column_Code = "Code";

        /// <summary>The column naming the category an entry is for; an entry without one is for all.</summary>
        public const string Column_Category = "Category";

        /// <summary>The category name that stands for all categories.</summary>
        public const string All_CategoryName = "All";

        /// <summary>The columns the tables add to each entry: a unique id and the entry's number.</summary>
        public const string column_GUID = "GUID";
        public const string column_ID = "ID";

        /// <summary>The columns of the CCS space function classification.</summary>
        public const string column_CCSSpaceClassCode = "CCSSpaceClassCode";
        public const string column_CCSClassCodeAndDescription = "CCSClassCodeAndDescription";
        public const string column_CCSSubClassCodeAndDescription = "CCSSubClassCodeAndDescription";
        public const string column_CCSSpaceMainClassDescription = "CCSSpaceMainClassDescription";
    }
}
