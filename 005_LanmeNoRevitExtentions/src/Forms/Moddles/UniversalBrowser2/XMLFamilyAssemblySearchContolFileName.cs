namespace LanmeNo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    /// <summary>
    /// Static class to store poperty of xml file name of FamilyAssemblySearchContol!
    /// </summary>
    public static class XMLFamilyAssemblySearchContolFileName
    {
        private static string _xmlFileName = "FamilySearchAssemblyContolSettings.xml";
        public static string XmlFileName { get => _xmlFileName; set => _xmlFileName = value; }
    }
}
