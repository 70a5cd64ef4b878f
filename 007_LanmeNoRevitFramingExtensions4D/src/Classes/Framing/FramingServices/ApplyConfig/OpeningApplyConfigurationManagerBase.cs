/*
 * Base of the managers that apply an opening configuration from its settings window: the apply
 * manager of the window for the kind of opening (window, door, opening) and opening-to-opening
 * join type the window edits.
 */
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Forms;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;

public abstract class OpeningApplyConfigurationManagerBase : ApplyConfigurationManager
{
    protected readonly OpeningOpeningJoinType _openingToOpeningJoinType;
    protected readonly WallOpeningType _openingType;

    protected OpeningApplyConfigurationManagerBase(MainWindow window, UIDocument uiDoc,
        OpeningOpeningJoinType openingToOpeningJoinType, WallOpeningType openingType) : base(window, uiDoc.Application)
    {
        _openingToOpeningJoinType = openingToOpeningJoinType;
        _openingType = openingType;
    }
}
