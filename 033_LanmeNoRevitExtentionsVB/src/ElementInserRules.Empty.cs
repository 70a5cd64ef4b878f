using Microsoft.VisualBasic;
using MyGUI = LanmeNo.Revit.Extentions.Common.Controls.MyGUI;
using RuleParameters = LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace LanmeNo.Revit.Extentions.VB
{
    public partial class ElementInserRules : Extentions.InsertElements.InsertElements.ElementInserRules
    {
    }
}
