/*
 * Fills a combo box with level choices: the unlimited-start sentinel first, then the provided
 * Revit levels by ascending elevation, then the unlimited-end sentinel. Each entry's key is its Id
 * as text, so the sentinels' keys are "-99" and "-999".
 */
using System.Collections.ObjectModel;
using LanmeNo.Common.Model;
using LanmeNo.Common.Persistance;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.UI.DisplayModel;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;

public class SelectLevelVmBase : ComboBoxVm<PersistableElement>
{
    public SelectLevelVmBase(IProvider<IEnumerable<Level>> levels)
    {
        Init(levels);
    }

    private void Init(IProvider<IEnumerable<Level>> levels)
    {
        AvailableItems = new ObservableCollection<DisplayModel<PersistableElement>>();
        
        var unlStart = LevelType.MostLowest.GetPersistableElementRepresentation();
        var unlEnd = LevelType.MostTop.GetPersistableElementRepresentation();
        
        AvailableItems.Add(new DisplayModel<PersistableElement>(unlStart.Id.ToString(), unlStart.Name, unlStart));
        // The provider is read once here; later level changes are not reflected until a new
        // instance is built.
        levels.Provide().OrderBy(x => x.Elevation).ForEachExt(l =>
        {
            AvailableItems.Add(new DisplayModel<PersistableElement>(l.Id.ToString(), l.Name, new PersistableElement(l)));
        });
        AvailableItems.Add(new DisplayModel<PersistableElement>(unlEnd.Id.ToString(), unlEnd.Name, unlEnd));
    }
}
