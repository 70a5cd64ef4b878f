/*
 * Asks the user to pick framing assemblies or frame-host studs in the model and turns each pick
 * into a MultiHostAssemblyInstanceInfo. A picked assembly carries itself plus its frames gathered
 * as frame type; a stud becomes an entry with no assembly and one wall-and-frames entry built from
 * that stud. MultiHostAssemblyCreatorService passes the result to MultiHostAssemblyCreator as the
 * secondary list.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.FrameHost;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.Assembly;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly;
public class AddAssemblyOrFrameToMultiAssemblyProvider : IProvider<List<MultiHostAssemblyInstanceInfo>>
{
    private readonly Autodesk.Revit.UI.UIDocument _uiDoc;

    public AddAssemblyOrFrameToMultiAssemblyProvider(Autodesk.Revit.UI.UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
    }

    public List<MultiHostAssemblyInstanceInfo> Provide()
    {
        var elements = new List<MultiHostAssemblyInstanceInfo>();

        SelectionUtils.ClearSelection(_uiDoc);

        var framingAssemblyFilter = new FramingAssemblySelectionFilter(false);
        var studFilter = new FrameHostStudSelectionFilter();

        // The OR filter lets the user mix both kinds in one pick; each picked item is sorted again
        // in the loop below.
        var logicalFilter = new LogicalOrSelectionFilter(framingAssemblyFilter, studFilter);

        var selection = SelectionUtils.PromptUserToSelectInModelMulti(_uiDoc, ObjectType.Element, logicalFilter, Localization.GetString("globalMessageSelectFramesToAddToAssembly"));

        foreach (var item in selection)
        {
            // The assembly filter is run again to tell the kinds apart; anything it rejects passed
            // the stud filter, so it is handled as a stud.
            if (framingAssemblyFilter.AllowElement(item))
            {
                elements.Add(MultiHostAssemblyInstanceInfo.GetFromAssembly(item as AssemblyInstance, FrameAssemblyType.Frame));
            }
            else
            {
                // With a null assembly, MultiHostAssemblyCreator takes this entry's members from
                // its frames and skips disassembly for it.
                elements.Add(new MultiHostAssemblyInstanceInfo(null, [ExtractFrameRelatedDataFromElement.GetAllFramesAndHostFromStud(item)]));
            }
        }

        return elements;
    }
}
