/*
 * Fluent holder that an add-in's external application fills in step by step. SetServiceProvider
 * pulls the Revit UIControlledApplication and the Prism IEventAggregator out of the provider,
 * while SetApplicationPanel and SetAuthorization only store what they get. Every setter returns
 * the same instance, so calls can be chained. Login publishes AutheticationHandler through the
 * aggregator, so SetServiceProvider must run first or Login has no effect.
 */
using System;
using LanmeNo.Common.Authorization;
using LanmeNo.Common.Events.ExternalApplication;
using LanmeNo.Revit.MenuBuilder;
using Autodesk.Revit.UI;
using Prism.Events;

namespace LanmeNo.Common.ExternalApplication.Manager
{
    public class ApplicationManager<T> : IApplicationManager<T>
    {

        /// <summary>
        /// Returns a new manager on every call, not a shared one.
        /// </summary>
        public static ApplicationManager<T> GetInstance()
        {
            return new ApplicationManager<T>();
        }


        public ApplicationManager()
        {
        }




        private IEventAggregator _eventAggregator;
        public IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
        }


        private IServiceProvider _serviceProvider;
        public IServiceProvider ServiceProvider
        {
            get { return _serviceProvider; }
        }
        /// <summary>
        /// Also refreshes EventAggregator and UIControlledApplication from the given provider;
        /// calling it again replaces both.
        /// </summary>
        public ApplicationManager<T> SetServiceProvider(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
            SetServices();
            return this;
        }


        private Panel _applicationPanel;
        public Panel ApplicationPanel { get { return _applicationPanel; } }
        public ApplicationManager<T> SetApplicationPanel(Panel applicationPanel)
        {
            _applicationPanel = applicationPanel;
            return this;
        }


        private UIControlledApplication _uIControlledApplication;
        public UIControlledApplication UIControlledApplication
        {
            get
            {
                return _uIControlledApplication;
            }
        }



        private void SetServices()
        {
            // Casts whatever GetService returns. A type that is not registered gives null, which
            // leaves the matching property null.
            _uIControlledApplication = (UIControlledApplication)_serviceProvider.GetService(typeof(UIControlledApplication));
            _eventAggregator = (IEventAggregator)_serviceProvider.GetService(typeof(IEventAggregator));
        }




        /// <summary>
        /// Holds an instance from IdentityManager.Authorization&lt;T&gt;.CreateInstance&lt;T&gt;()
        /// until SetAuthorization replaces it.
        /// </summary>
        private IAuthorization<T> _authorization = Common.Authorization.IdentityManager.Authorization<T>.CreateInstance<T>();
        public IAuthorization<T> Authorization { get { return _authorization; } }
        public ApplicationManager<T> SetAuthorization(IAuthorization<T> authorization)
        {
            _authorization = authorization;
            return this;
        }


        public ApplicationManager<T> Login()
        {
            // While no aggregator is set, the null-conditional turns this into a no-op that still
            // returns the manager.
            _eventAggregator?.GetEvent<AutheticationHandler>().Publish();
            return this;
        }
    }
}
