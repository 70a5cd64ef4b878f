/*
 * Published by the view model that owns the active configuration, with that configuration, for the repository manager to save it.
 */
using Prism.Events;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public class RepositorySaveEvent<T> : PubSubEvent<T>
    {
    }
}
