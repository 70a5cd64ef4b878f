namespace LanmeNo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    /// <summary>
    /// Static class to store poperty of xml file name of FamilySearchContol!
    /// </summary>
    public static class XMLFamilySearchContolFileName
    {
        private static string _xmlFileName = "FamilySearchContolSettings.xml";
        public static string XmlFileName { get => _xmlFileName; set => _xmlFileName = value; }
    }
}
