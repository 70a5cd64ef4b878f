using System.Collections.ObjectModel;
using LanmeNo.Revit.Extentions.Forms.Moddles.ViewModels;
using Prism.Events;

namespace LanmeNo.Revit.Extentions.Forms.Moddles.Events
{
    /// <summary>
    /// Published when the family types chosen in the category browser change; carries the new choice.
    /// </summary>
    public class FamilyCollectionChangedEvent : PubSubEvent<ObservableCollection<FamilyTypeVM>>
    {
    }
}
