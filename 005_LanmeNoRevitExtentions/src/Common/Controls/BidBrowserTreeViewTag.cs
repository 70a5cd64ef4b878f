namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class BidBrowserTreeViewTag
    {
        /// <summary>
        /// Название поля
        /// </summary>
        public string FieldName;

        /// <summary>
        /// Значение в строке
        /// </summary>
        public object FieldValue;

        /// <summary>
        /// Заголовок коллонки из Excel
        /// </summary>
        public string Caption;

        public BidBrowserTreeViewTag()
        { }

        public BidBrowserTreeViewTag(string fieldName, object fieldValue, string caption = null)
        {
            FieldName = fieldName;
            FieldValue = fieldValue;
            Caption = caption;
        }
    }
}
