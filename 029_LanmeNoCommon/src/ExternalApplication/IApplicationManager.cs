/*
 * Exposes the shared services of one external application: the Revit controlled application, the
 * Prism event aggregator, authorization, the service provider and its Panel.
 */
using System;

using Autodesk.Revit.UI;

using Prism.Events;

using LanmeNo.Revit.MenuBuilder;

using LanmeNo.Common.Authorization;

namespace LanmeNo.Common.ExternalApplication {
    public interface IApplicationManager<T> {
        UIControlledApplication UIControlledApplication { get; }

        IEventAggregator EventAggregator { get; }

        IAuthorization<T> Authorization { get; }

        IServiceProvider ServiceProvider { get; }
        Panel ApplicationPanel { get; }
    }
}
