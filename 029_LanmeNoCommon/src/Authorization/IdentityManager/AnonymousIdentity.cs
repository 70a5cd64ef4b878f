/*
 * Identity for no logged-in user: User is always default(T), IsLoggedIn is always false and the
 * permission list starts empty, so the principal's lookups find nothing for it.
 */
using System.Collections.Generic;

namespace LanmeNo.Common.Authorization.IdentityManager {
    public partial class AnonymousIdentity<T> : ICustomIdentity<T> {
        public static AnonymousIdentity<T> CreateInstance<T>() {
            return new AnonymousIdentity<T>();
        }

        public T User { get { return default; } }

        private List<IPermission> _permissions= new List<IPermission>();
        public List<IPermission> Permissions { get { return this._permissions; } }

        public bool IsLoggedIn { get { return false; } }
    }
}
