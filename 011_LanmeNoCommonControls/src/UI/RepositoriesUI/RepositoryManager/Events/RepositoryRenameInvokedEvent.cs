/*
 * Published by a repository manager when renaming is asked for; the owner of the active configuration answers with RepositoryRenameEvent.
 */
using Prism.Events;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Events
{
    public class RepositoryRenameInvokedEvent : PubSubEvent
    {
    }
}
