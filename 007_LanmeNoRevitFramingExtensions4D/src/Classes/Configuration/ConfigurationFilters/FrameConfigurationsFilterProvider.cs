/*
 * Supplies the configuration-visibility filter, reading it from an XML file in a "Tool Settings"
 * folder under the common tool folder and writing it back when it is persisted. When the static
 * switch is off, reads return a default filter and writes do nothing. A failed read or file
 * content of another type falls back to the default, and write failures are swallowed, so callers
 * never see an exception.
 */
using System.IO;
using LanmeNo.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
	public class FrameConfigurationsFilterProvider
	{
		public static bool IsEnabled = true;
		private static string _fileName = "ConfigurationVisibility.xml";

		public static FrameConfigurationsFilter GetCached()
		{
			if (!IsEnabled)
			{
				return FrameConfigurationsFilter.GetDefault();
			}
			// Passes Get as the factory for the "FrameConfigurationsFilter" key, which is the same
			// key that the view model's Update sets directly.
			return GlobalCache.CacheManager.Get<FrameConfigurationsFilter>("FrameConfigurationsFilter", Get);
		}

		private static FrameConfigurationsFilter Get()
		{
			try
			{
				if (ApplicationData.DeserializeXmlFromPath(typeof(FrameConfigurationsFilter), GetPath(), false) is FrameConfigurationsFilter model)
				{
					return model;
				}
			}
			catch
			{
				//
			}

			return FrameConfigurationsFilter.GetDefault();
		}

		private static string GetPath()
		{
			var path  = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToCommonToolFolder(), "Tool Settings");
			path.CreateDirectory();
			return Path.Combine(path, _fileName);
		}

		public static void Persist(FrameConfigurationsFilter filter)
		{
			if (!IsEnabled)
			{
				return;
			}

			try
			{
				ApplicationData.SerializeXmlWithPath(filter,  GetPath());
			}
			catch
			{
				//
			}
		}
	}
}
