using System.Data;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// An element with the classification table row whose values are written to its parameters.
    /// </summary>
    public class ElementDataRow
    {
        public Element element;
        public DataRow dataRow;

        public ElementDataRow(Element element, DataRow dataRow)
        {
            this.element = element;
            this.dataRow = dataRow;
        }
    }
}
