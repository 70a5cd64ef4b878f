/*
 * Declares Prism PubSubEvent types, obtained through an event aggregator's GetEvent and carrying
 * the payload given by their type argument. It also declares DataGridSelectionChangedArgs, the
 * payload the properties grid publishes when its cell selection changes.
 */
using System.Collections.Generic;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimTreeCore.ViewModels.ModelPropertiesViewModels;
using Autodesk.Revit.DB;
using Prism.Events;

namespace LanmeNo.BimTreeCore.UI.Model
{
    /// <summary>
    /// Both lists start empty, so args published with no selection carry empty lists rather than
    /// null.
    /// </summary>
    public class DataGridSelectionChangedArgs
    {
        public List<BimElementDisplayModel> Elements { get; set; } = new List<BimElementDisplayModel>();
        public List<IParamInfo> Parameters { get; set; } = new List<IParamInfo>();
    }
}
namespace LanmeNo.BimTreeCore.UI.Events
{
    //Define a subscriptable class that inherits from PubSubEvent
    public class DataGridSelectionChangedEvent<T> : PubSubEvent<T>
    {
    }

    //Define a subscriptable class that inherits from PubSubEvent
    public class SortDataGridEvent<T> : PubSubEvent<T>
    {
    }

    //Define a subscriptable class that inherits from PubSubEvent
    public class SelectColumnEvent : PubSubEvent
    {
    }

    /// <summary>
    /// Carries Revit Element objects, while ShowElementsByIdEvent carries IBimElement objects
    /// instead.
    /// </summary>
    public class IsolateElementsEvent : PubSubEvent<List<Element>>
    {
    }

    public class RevealHiddenElementsEvent : PubSubEvent
    {
    }

    public class ShowElementsByIdEvent : PubSubEvent<List<LanmeNo.BimCore.Models.BimElement.IBimElement>>
    {
    }

    public class TreeNodeSelectedEvent<T> : PubSubEvent<T>
    {
    }

    public class TreeNodeSelectedElementsChangedEvent<T> : PubSubEvent<T>
    {
    }

    public class TreeNodeExpandedEvent<T> : PubSubEvent<T>
    {
    }

    public class TreeNodeCheckedEvent<T> : PubSubEvent<T>
    {
    }

    public class TreeNodeAfterCheckedEvent : PubSubEvent
    {
    }
}
