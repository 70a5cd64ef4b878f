/*
 * Contract for an identity exposing its user, permissions and login state; SetUser returns the
 * concrete CustomIdentity for chaining.
 */
using System.Collections.Generic;
using LanmeNo.Common.Authorization.IdentityManager;

namespace LanmeNo.Common.Authorization {
    public interface ICustomIdentity<T> {
        T User { get; }
        CustomIdentity<T> SetUser(T user);
        List<IPermission> Permissions { get; }
        bool IsLoggedIn { get; }
    }
}
