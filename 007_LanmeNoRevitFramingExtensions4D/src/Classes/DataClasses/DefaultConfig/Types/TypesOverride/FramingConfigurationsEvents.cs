/*
 * The moment a framing configuration is taken to frame a host: handlers may hand back another
 * configuration for that host (such as one whose member types are overridden by the host's level,
 * FrameOverrideApplicator); each handler gets what the one before it returned.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride
{
    public static class FramingConfigurationsEvents
    {
        public static event Func<FrameConfigurationInfo, HostObject, FrameConfigurationInfo> FrameConfigurationPreparingForFrameOperation;

        /// <summary>The configuration to frame the host with: the given one as the handlers leave it.</summary>
        public static FrameConfigurationInfo OnFrameConfigurationPreparingForFrameOperation(FrameConfigurationInfo configuration, HostObject host)
        {
            var handlers = FrameConfigurationPreparingForFrameOperation;
            if (handlers == null)
            {
                return configuration;
            }
            foreach (Func<FrameConfigurationInfo, HostObject, FrameConfigurationInfo> handler in handlers.GetInvocationList())
            {
                configuration = handler(configuration, host) ?? configuration;
            }
            return configuration;
        }
    }
}
