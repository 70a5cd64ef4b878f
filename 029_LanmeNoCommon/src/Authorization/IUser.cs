/*
 * User contract that lists its own permissions for the identity built at login.
 */
using System.Collections.Generic;

namespace LanmeNo.Common.Authorization
{
    public interface IUser
    {
        List<IPermission> GetPermissions();
    }
}
