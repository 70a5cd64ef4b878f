/*
 * Prism event that carries a list of IPermission objects to subscribers.
 */
using LanmeNo.Common.Authorization;
using Prism.Events;
using System.Collections.Generic;

namespace LanmeNo.Common.Events.ExternalApplication
{
    public class PermissionsReloaded : PubSubEvent<List<IPermission>> { }
}
