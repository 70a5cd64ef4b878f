/*
 * Published by a repository manager with the configuration that became the active one.
 */
using Prism.Events;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public class RepositoryChangedEvent<T> : PubSubEvent<T>
    {
    }
}
