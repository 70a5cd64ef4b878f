namespace LanmeNo.Revit.Extentions.Common.Controls.DataReader
{
    /// <summary>Files in the application data folder where the data reader keeps its choices.</summary>
    public static class GlobalParametersDataReader
    {
        public const string XML_DataReaderSelectedParameters_DataFile = "DataReaderSelectedParameters.xml";
        public const string XML_ReadDataConfigureFilter_DataFile = "DataReaderConfigureFilter.xml";
    }
}
