/*
 * Identity for a logged-in user, built fluently through SetUser, SetPermissions and
 * SetEventAggregator. The principal reads its Permissions to answer permission checks, and
 * IsLoggedIn is true only while a non-null user is held.
 */
using System.Collections.Generic;

using Prism.Events;

namespace LanmeNo.Common.Authorization.IdentityManager {
    public class CustomIdentity<T> : ICustomIdentity<T> {
        #region identity
        private T _user;
        private IEventAggregator _eventAggregator;

        public T User { get { return this._user; } }

        private List<IPermission> _permissions = new List<IPermission>();
        public List<IPermission> Permissions { get { return this._permissions; } }
        /// <summary>
        /// Stores the given list reference itself in place of the initial empty list, so later
        /// changes to that list show through Permissions.
        /// </summary>
        public CustomIdentity<T> SetPermissions(List<IPermission> permissions) {
            this._permissions = permissions;

            return this;
        }

        public IEventAggregator EventAggregator { get { return this._eventAggregator; } }

        public CustomIdentity<T> SetEventAggregator(IEventAggregator eventAggregator) {
            _eventAggregator = eventAggregator;
            return this;
        }

        public bool IsLoggedIn { get { return this._user != null; } }
        #endregion

        public CustomIdentity<T> SetUser(T user) {
            this._user = user;
            return this;
        }

        public static CustomIdentity<T> CreateInstance<T>() {
            return new CustomIdentity<T>();
        }
    }
}
