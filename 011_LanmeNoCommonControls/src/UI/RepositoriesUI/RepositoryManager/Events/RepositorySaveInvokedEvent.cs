/*
 * Published by a repository manager when saving is asked for; the owner of the active configuration answers with RepositorySaveEvent.
 */
using Prism.Events;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public class RepositorySaveInvokedEvent : PubSubEvent
    {
    }
}
