/*
 * Builds the BID browser's parameter data at controller start-up. It uses the UI application and
 * the categories returned by the browser's GetAllElementsCategories.
 */
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Interfaces;

namespace LanmeNo.Revit.Extentions.BID.AnalyzeQuantities
{
    public class AnalyseParametersController : ElementInfoControlerModify2, IModifyElementsController2
    {
        public void InitController(ref ElementBrowserModify2 elementBrowser)
        {
            elementBrowser.bidBrowser.ParameterData = ParameterDataManager.Init(elementBrowser.uiApp, elementBrowser.GetAllElementsCategories());
        }
    }
}
