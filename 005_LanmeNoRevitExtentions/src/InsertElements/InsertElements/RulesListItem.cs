namespace LanmeNo.Revit.Extentions.InsertElements.InsertElements
{
    /// <summary>
    /// One offered insert rule and the code of its localized caption.
    /// </summary>
    public class RulesListItem
    {
        public ElementInserRulesType Rule;

        public string mlCode;
    }
}
