/*
 * Decides whether a permission is granted by asking the principal's current identity first and
 * falling back to its own Permissions list. It is set up through chained setters.
 * SetServiceProvider fetches the Prism event aggregator and subscribes to the login and logout
 * events. Their handlers swap the principal's identity and then publish the recomputed permission
 * list through PermissionsReloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Events;

using Prism.Events;

using LanmeNo.Common.Events.ExternalApplication;

namespace LanmeNo.Common.Authorization.IdentityManager {
    public class Authorization<T> : IAuthorization<T> {
        #region auths
        /// <summary>
        /// Starts with a principal holding the anonymous identity, so before any login every check
        /// falls through to the local list.
        /// </summary>
        private IPrincipal<T> _principal = CustomPrincipal<T>.CreateInstance<T>();
        public IPrincipal<T> Principal {
            get {
                return this._principal;
            }
        }
        public Authorization<T> SetPrincipal(IPrincipal<T> principal) {
            this._principal = principal;
            return this;
        }

        private List<IPermission> _permissions = new List<IPermission>();
        public List<IPermission> Permissions {
            get {
                return this._permissions;
            }
        }
        /// <summary>
        /// Builds fresh Permission objects for the local names, taking each Allowed from CanHandle,
        /// so an identity entry overrides the local flag in the published list.
        /// </summary>
        private List<IPermission> GetAllPermissions() {
            return this._permissions.Select(s => new Permission() {
                Name = s.Name,
                Allowed = this.CanHandle(s.Name),
            }).ToList<IPermission>();
        }
        #endregion

        #region events
        private IEventAggregator _eventAggregator;
        public IEventAggregator EventAggregator { get { return this._eventAggregator; } }
        /// <summary>
        /// Must come before SetLoginAction, which subscribes the action only when the aggregator is
        /// already known; each call subscribes the handlers again.
        /// </summary>
        public Authorization<T> SetServiceProvider(System.IServiceProvider serviceProvider) {
            _serviceProvider = serviceProvider;

            this.SetServices();

            return this;
        }
        private System.IServiceProvider _serviceProvider;
        void SetServices() {
            this._eventAggregator = (IEventAggregator)_serviceProvider.GetService(typeof(IEventAggregator));

            if (this._eventAggregator != null) {
                this._eventAggregator.GetEvent<OnLoginEvent<T>>().Subscribe(this.PostLogin);

                this._eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(this.PostLogout);
            }
        }
        #endregion

        #region protected actions'
        private Action _loginAction;
        public Action LoginAction {
            get {
                return this._loginAction;
            }
        }
        public Authorization<T> SetLoginAction(Action loginAction) {
            this._loginAction = loginAction;

            if (this._eventAggregator != null && this._loginAction != null) {
                this._eventAggregator.GetEvent<AutheticationHandler>()?.Subscribe(this._loginAction);
            }

            return this;
        }

        private IRefreshLogin _refreshLogin;
        public Authorization<T> SetRefreshLogin(IRefreshLogin refreshLogin) {
            this._refreshLogin = refreshLogin;
            return this;
        }
        /// <summary>
        /// Requires SetRefreshLogin to have been called first; the refresh itself is done by the
        /// supplied IRefreshLogin.
        /// </summary>
        public Authorization<T> RefreshAuth() {
            this._refreshLogin.RefreshAuth();
            return this;
        }
        #endregion

        #region check
        /// <summary>
        /// Example: if the identity holds Export with Allowed false, the result is false even when
        /// the local list allows Export. If the identity has no Export entry, any allowed local
        /// Export entry gives true.
        /// </summary>
        public bool CanHandle(string permission) {
            bool? hasPermission = this._principal.CanHandle(permission);

            if (hasPermission == null) {
                return this._permissions.Where(w => w.Name == permission && w.Allowed).Any();
            } else {
                return hasPermission.GetValueOrDefault();
            }
        }
        #endregion

        #region events-handle
        private void PostLogin(T user) {
            // The new identity records the user and turns each permission reported through IUser
            // into an entry that keeps the Allowed flag it came with.
            this._principal.CustomIdentity = CustomIdentity<T>.CreateInstance<T>().SetEventAggregator(this._eventAggregator)
            .SetUser(user).SetPermissions((user as IUser)?.GetPermissions()
            .Select(s => new Permission() { Name = s.Name, Allowed = s.Allowed }).ToList<IPermission>());

            this.ReloadPermissions();
        }
        private void PostLogout() {
            this._principal.CustomIdentity = AnonymousIdentity<T>.CreateInstance<T>();

            this.ReloadPermissions();
        }
        private void ReloadPermissions() {
            if (this._eventAggregator != null) {
                this._eventAggregator.GetEvent<PermissionsReloaded>()?.Publish(this.GetAllPermissions());
            }
        }
        #endregion

        public static Authorization<T> CreateInstance<T>() {
            return new Authorization<T>();
        }
    }
}
