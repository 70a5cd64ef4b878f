/*
 * Single RefreshAuth call, invoked by Authorization.RefreshAuth.
 */
using LanmeNo.Common.Authorization.IdentityManager;

using Prism.Events;

namespace LanmeNo.Common.Authorization {
    public interface IRefreshLogin {
        void RefreshAuth();
    }
}
