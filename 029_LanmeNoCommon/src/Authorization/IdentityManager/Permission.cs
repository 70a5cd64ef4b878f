/*
 * Plain pair of a name and an allowed flag, used as a permission entry.
 */
namespace LanmeNo.Common.Authorization.IdentityManager {
    public class Permission : IPermission {
        public string Name { get; set; }
        public bool Allowed { get; set; }
    }
}
