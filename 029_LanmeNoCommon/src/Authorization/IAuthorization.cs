/*
 * Read-only view of the authorization service: current principal, local permission list, event
 * aggregator, login action and a yes-or-no permission check.
 */
using System;
using System.Collections.Generic;

using Prism.Events;

namespace LanmeNo.Common.Authorization
{
    public interface IAuthorization<T>
    {
        IPrincipal<T> Principal { get; }
        List<IPermission> Permissions { get; }
        IEventAggregator EventAggregator { get; }
        Action LoginAction { get; }
        bool CanHandle(string permission);
    }
}
