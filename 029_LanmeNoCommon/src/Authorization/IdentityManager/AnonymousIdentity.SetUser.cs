/*
 * Setting a user on the anonymous identity gives a logged-in identity for that user; the
 * anonymous one stays as it is.
 */
namespace LanmeNo.Common.Authorization.IdentityManager {
    public partial class AnonymousIdentity<T> {
        public CustomIdentity<T> SetUser(T user) {
            return CustomIdentity<T>.CreateInstance<T>().SetUser(user);
        }
    }
}
