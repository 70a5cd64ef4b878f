/*
 * Pairs a local or linked element with a numeric group identifier; both stay settable after
 * construction and nothing checks the element for null.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    public class ElementGroupingModel
    {
        public ElementGroupingModel(ElementOrLinkedElement element, long groupId)
        {
            this.Element = element;
            this.GroupId = groupId;
        }

        public ElementOrLinkedElement Element { get; set; }

        public long GroupId { get; set; }
    }
}
