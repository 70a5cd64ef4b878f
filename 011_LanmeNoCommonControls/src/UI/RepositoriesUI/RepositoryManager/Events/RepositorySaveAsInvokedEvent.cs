/*
 * Published by a repository manager when saving as a new configuration is asked for; the owner of the active configuration answers with RepositorySaveAsEvent.
 */
using Prism.Events;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public class RepositorySaveAsInvokedEvent : PubSubEvent
    {
    }
}
