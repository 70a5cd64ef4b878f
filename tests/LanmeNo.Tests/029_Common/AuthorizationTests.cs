/*
 * Checks how Authorization<User> works out whether an action is allowed. It combines local
 * permissions with those of the logged-in identity, and it listens for login and logout events on
 * a Prism event aggregator taken from a service provider. On login it publishes
 * PermissionsReloaded. The second test shows that an entry on the identity wins over a local entry
 * with the same name.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Common.Authorization;
using LanmeNo.Common.Authorization.IdentityManager;
using LanmeNo.Common.Events.ExternalApplication;
using Prism.Events;
using Xunit;

namespace LanmeNo.Tests.Common
{
    public class AuthorizationTests
    {
        public class User : IUser
        {
            /// <summary>
            /// The logged-in user always denies "Export".
            /// </summary>
            public List<IPermission> GetPermissions() => new List<IPermission> { new Permission { Name = "Export", Allowed = false } };
        }

        private class Services : IServiceProvider
        {
            public IEventAggregator Aggregator { get; } = new EventAggregator();
            /// <summary>
            /// Only IEventAggregator is served, and any other service type gives null.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(IEventAggregator) ? Aggregator : null;
        }

        [Fact]
        public void Login_and_logout_events_switch_the_permissions()
        {
            var services = new Services();
            var authorization = Authorization<User>.CreateInstance<User>().SetServiceProvider(services);
            authorization.Permissions.Add(new Permission { Name = "Print", Allowed = true });
            List<IPermission> reloaded = null;
            services.Aggregator.GetEvent<PermissionsReloaded>().Subscribe(p => reloaded = p);

            // Nobody is logged in yet, and "Export" has no local entry, so it is refused.
            Assert.False(authorization.CanHandle("Export"));

            services.Aggregator.GetEvent<OnLoginEvent<User>>().Publish(new User());
            Assert.False(authorization.CanHandle("Export"));
            Assert.True(authorization.Principal.CustomIdentity.IsLoggedIn);
            // The reload event carries one permission, the local "Print".
            Assert.Equal("Print", Assert.Single(reloaded).Name);

            services.Aggregator.GetEvent<OnLogoutEvent>().Publish();
            Assert.False(authorization.CanHandle("Export"));
            // After logout, the local "Print" still allows, while "Export" stays refused.
            Assert.True(authorization.CanHandle("Print"));
        }

        [Fact]
        public void An_identity_entry_overrides_the_local_permission()
        {
            var principal = CustomPrincipal<User>.CreateInstance<User>();
            principal.CustomIdentity = CustomIdentity<User>.CreateInstance<User>()
                .SetPermissions(new List<IPermission> { new Permission { Name = "Export", Allowed = false } });
            var authorization = Authorization<User>.CreateInstance<User>().SetPrincipal(principal);
            authorization.Permissions.Add(new Permission { Name = "Export", Allowed = true });

            // The identity denies "Export" and the local list allows it, and the identity's entry
            // decides.
            Assert.False(authorization.CanHandle("Export"));
        }
    }
}
