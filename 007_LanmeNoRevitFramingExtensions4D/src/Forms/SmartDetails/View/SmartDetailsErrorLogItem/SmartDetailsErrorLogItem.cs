/*
 * One entry of the smart details report: the element it is about (kept by id), what happened and
 * how it ended, the configuration it came from and the detail family type, when there is one.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLogItem
{
    public class SmartDetailsErrorLogItem
    {
        public SmartDetailsErrorLogItem(Element element, string message, SDReportItemType typeOfLogItem,
            string configurationName, FamilySymbol symbol)
        {
            ElementIdLong = element?.Id?.Value ?? -1;
            Message = message;
            TypeOfLogItem = typeOfLogItem;
            ConfigurationName = configurationName;
            Symbol = symbol;
        }

        public long ElementIdLong { get; set; }

        public string Message { get; set; }

        public SDReportItemType TypeOfLogItem { get; set; }

        public string ConfigurationName { get; set; }

        public FamilySymbol Symbol { get; set; }
    }
}
