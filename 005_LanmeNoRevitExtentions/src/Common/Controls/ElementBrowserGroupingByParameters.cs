/*
 * Subclasses ElementBrowser without adding any members or behavior of its own.
 */
namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public class ElementBrowserGroupingByParameters : ElementBrowser
    {

        public ElementBrowserGroupingByParameters()
        {
        }
    }
}
