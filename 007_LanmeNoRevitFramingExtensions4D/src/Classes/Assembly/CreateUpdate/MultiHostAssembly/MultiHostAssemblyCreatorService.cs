/*
 * Runs the merge command: the user first picks the main framing assembly through its host, then
 * picks assemblies or studs to add, and MultiHostAssemblyCreator merges them. Failed is returned
 * when no main assembly is found, when nothing is picked to add, or when the creator adds nothing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.Common.Providers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly;
public class MultiHostAssemblyCreatorService
{
    private readonly Autodesk.Revit.UI.UIDocument _uiDoc;
    private readonly IProvider<MultiHostAssemblyInstanceInfo> _mainAssembyProvider;
    private readonly IProvider<List<MultiHostAssemblyInstanceInfo>> _secondayAssemblyOrFramesProvider;

    public MultiHostAssemblyCreatorService(Autodesk.Revit.UI.UIDocument uiDoc)
    {
        _uiDoc = uiDoc;
        // Wrapping the main pick in a provider delays the prompt until Create runs; only the first
        // assembly found from the selected hosts is used.
        _mainAssembyProvider = new FuncProvider<MultiHostAssemblyInstanceInfo>(() =>
        {
            SelectionUtils.ClearSelection(uiDoc);
            return FramedHostObjectSelectionManager.GetAssembliesFromHosts(uiDoc, FrameAssemblyType.Frame).FirstOrDefault();
        });

        _secondayAssemblyOrFramesProvider = new AddAssemblyOrFrameToMultiAssemblyProvider(_uiDoc);
    }

    public Result Create()
    {
        // MainHost Provider
        var mainAssembly = _mainAssembyProvider.Provide();
        if (mainAssembly != null)
        {
            // The second prompt appears only after a main assembly was found.
            var seconadaryAssemblies = _secondayAssemblyOrFramesProvider.Provide();
            // Any() short-circuits, so no creator is built for an empty pick.
            if (seconadaryAssemblies.Any() && new MultiHostAssemblyCreator(_uiDoc.Document).Create(mainAssembly, seconadaryAssemblies))
            {
                return Result.Succeeded;
            }
        }
        return Result.Failed;
    }
}
