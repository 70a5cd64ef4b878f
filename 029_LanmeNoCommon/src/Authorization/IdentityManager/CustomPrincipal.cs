/*
 * Holds the current identity, which starts anonymous, and answers permission checks from it.
 */
using System.Linq;

namespace LanmeNo.Common.Authorization.IdentityManager {
    public class CustomPrincipal<T> : IPrincipal<T> {
        public ICustomIdentity<T> _customIdentity = AnonymousIdentity<T>.CreateInstance<T>();
        public ICustomIdentity<T> CustomIdentity {
            get {
                return this._customIdentity;
            }
            set {
                this._customIdentity = value;
            }
        }
        /// <summary>
        /// Returns null when the identity has no entry of that name, which lets the caller fall
        /// back. Otherwise it returns the Allowed flag of the first matching entry and ignores any
        /// later duplicates.
        /// </summary>
        public bool? CanHandle(string permission) {
            var permissions = this._customIdentity.Permissions.Where(
                w => w.Name == permission).Select(s => s.Allowed);

            return permissions.Any() == false ? null : permissions.First();
        }
        public static CustomPrincipal<T> CreateInstance<T>() {
            return new CustomPrincipal<T>();
        }
    }
}
