/*
 * Published by the view model that owns the active configuration, with that configuration, for the repository manager to save it as a new one under the new name.
 */
using Prism.Events;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public class RepositorySaveAsEvent<T> : PubSubEvent<T>
    {
    }
}
