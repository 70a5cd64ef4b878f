/*
 * Holds a replaceable identity; a null from CanHandle means the identity has no answer.
 */
using LanmeNo.Common.Authorization.IdentityManager;

namespace LanmeNo.Common.Authorization
{
    public interface IPrincipal<T>
    {
        ICustomIdentity<T> CustomIdentity { get; set; }

        bool? CanHandle(string permission);
    }
}
