using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.Extentions.BID
{
    /// <summary>
    /// Records the connection definition made in DefineConnectionsForm on the members: the rule in
    /// their "Connection According To" parameter and the cooperation in "Good Cooperation" (yes/no),
    /// where they have them. (The parts name no load rule beyond this choice.)
    /// </summary>
    public class SetLoad
    {
        public const string AccordingToParameterName = "Connection According To";
        public const string GoodCooperationParameterName = "Good Cooperation";

        private readonly UIApplication _uiApp;

        public SetLoad(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>Writes the definition into the members of the active document; returns how many took it.</summary>
        public int SetLoads(IEnumerable<ElementInfoCS> elements, string accordingTo, bool goodCooperation)
        {
            int count = 0;
            foreach (ElementInfoCS elementInfo in elements)
            {
                Element element = elementInfo?.Element;
                if (element == null || !DocumentUtils.IsActiveUIDocument(_uiApp, element.Document))
                {
                    continue;
                }
                bool written = ParameterUtilsAc.SetParameterValue(element, AccordingToParameterName, accordingTo);
                written |= ParameterUtilsAc.SetParameterValue(element, GoodCooperationParameterName, goodCooperation ? 1 : 0);
                if (written)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
