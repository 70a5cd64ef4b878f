/*
 * Keeps framing configurations from XML files in one folder and upgrades each one in memory right
 * after loading. ReLoad deserializes every file and runs a fixed chain of migrations on each item,
 * some guarded one by one and all wrapped in an outer guard. Callers usually get the repository
 * from the global cache; Persist with a name and Delete remove it from the cache, so the next
 * GetConfigurationsRepository rebuilds it from disk. Lookups go by name or by a layer's
 * configuration GUID, and GetConfigurationByName reads a single file directly without the cache.
 */
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities.AppDomainUtils;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
	public class WallPlusConfigRepository : IConfigurationFilesRepositorySimple<FrameConfigurationInfo>
	{


		#region fields

		private readonly string _path;
		private IEnumerable<DeserializedObjectFromFile<FrameConfigurationInfo>> _configurations;
		/// <summary>
		/// Default-name record read from the same folder; ReLoad doesn't change it.
		/// </summary>
		private readonly DefaultConfigurationNameProvider _defaultConfigInfo;

		#endregion

		#region properties
		public IEnumerable<DeserializedObjectFromFile<FrameConfigurationInfo>> Configurations
		{
			get => _configurations;

		}




		#endregion

		public WallPlusConfigRepository(string path)
		{

			// Failures are swallowed, so the folder may be missing and the configuration list empty.
			try
			{
				_path = path;
				Directory.CreateDirectory(_path);

				_defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);

				this.ReLoad();
			}
			catch
			{
				if (_configurations == null)
					_configurations = Enumerable.Empty<DeserializedObjectFromFile<FrameConfigurationInfo>>();
			}
		}

		public void ReLoad()
		{
			var provider = new SerializedTypeProvider(_path);
			this._configurations = provider.GetObjectsAndFileInfoFromPath<FrameConfigurationInfo>(false);


			// Each inner try keeps one failed migration step from stopping the rest; an exception
			// in an unguarded call skips the remaining steps of that configuration only.
			try
			{
				foreach (DeserializedObjectFromFile<FrameConfigurationInfo> i in _configurations)
				{
					try
					{
						//Always must perform after deserialization!!!!
						LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.SeparateSlopedNonSlopedPlatesMigrate.Migrate(i?.Item);

						try
						{
							i.Item.DefaultWallFrame.ToolsSettings.CheckAndFixToolSettingsCompatability();
						}
						catch { }

						try
						{
							i.Item.DefaultBottomPlateInfo?.MigrateCutBottomPlateSettings();
							i.Item.DefaultBottomPlatePadInfo?.MigrateCutBottomPlateSettings();
						}
						catch { }


						//Custom Joins Migrator
						try
						{
							new MigrateFrameEndsAndTToCustomJoins().Migrate(i.Item);
						}
						catch { }

						//Subsribing Connection links of Custom Frame Joins. Never delete!
						CustomConnectionLinkToConfiguration.OnFrameConfigurationDeserialized(i?.Item);

						// The cast to DefaultFrameInfo throws if an item isn't one, which skips the
						// remaining steps for that item.
						new FramePanelsMigrator().Migrate((DefaultFrameInfo)i?.Item);
						new IntersectionResolveTypeMigrator().Migrate((DefaultFrameInfo)i?.Item);
					}
					catch { }
				}
			}
			catch { }
		}


		public DeserializedObjectFromFile<FrameConfigurationInfo> GetDefaultConfig()
		{

			try
			{
				// First throws when no name matches; the catch then falls back to the first
				// configuration not named "-1", or null when there is none.
				DeserializedObjectFromFile<FrameConfigurationInfo> config = Configurations
					.First(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);

				if (config != null)
					return config;
			}
			catch { }

			return
				Configurations.FirstOrDefault(
					x => x.Item.ConfigurationName !=
						 "-1");
		}

		/// <summary>
		/// Builds light summaries, then keeps only those with a subfolder named after the
		/// configuration: "Wall A" survives only if the folder "_path/Wall A" exists. An exception
		/// returns what was gathered so far, without that folder check.
		/// </summary>
		public List<FrameConfigurationBase> GetConfigBaseInfo()
		{
			var listOfConfigs = new List<FrameConfigurationBase>();

			try
			{
				foreach (DeserializedObjectFromFile<FrameConfigurationInfo> i in this.Configurations)
				{
					if (i != null)
					{
						listOfConfigs.Add(new FrameConfigurationBase(
							i.Item.ConfigurationName, i.Item.GUID,
							i.Item.DefaultCommonFramingSettings.ConfigType,
							i.Item.DefaultCommonFramingSettings.MaterialClass, null));
					}
				}

				listOfConfigs.RemoveAll
				(
					x => !Directory.Exists(Path.Combine(_path, x.Name))
				);
			}
			catch { }

			return listOfConfigs;
		}

		public FrameConfigurationInfo GetConfiguration(string name)
		{

			FrameConfigurationInfo walllconfig = null;

			try
			{

				// An unmatched name makes Item throw on null, and the catch returns null.
				walllconfig = this.Configurations
					.FirstOrDefault(x => x.Item.ConfigurationName == name).Item;

			}
			catch { }

			return walllconfig;
		}

		/// <summary>
		/// Reads "&lt;name&gt;.xml" from the framing folder, bypassing the cache and running none
		/// of ReLoad's migrations; it returns null if the file is absent or can't be read.
		/// </summary>
		public static FrameConfigurationInfo GetConfigurationByName(string name)
		{
			FrameConfigurationInfo wallConfig = null;
			try
			{
				string pathToFile = Path.Combine(GetConfigurationsRepositoryPath(), $"{name}.xml");
				if (File.Exists(pathToFile))
				{
					wallConfig = (FrameConfigurationInfo) ApplicationData.DeserializeXmlFromPath(typeof(FrameConfigurationInfo), pathToFile, false);
				}
			}
			catch { }

			return wallConfig;
		}

		/// <summary>
		/// A non-blank GUID takes priority and overwrites the caller's ConfigurationName with the
		/// matching configuration's current name. If no GUID matches, First throws, the inner catch
		/// swallows it and the lookup falls back to the existing name.
		/// </summary>
		public FrameConfigurationInfo GetConfiguration(HostObjectLayerConfigVM layerConfigVM)
		{
			FrameConfigurationInfo walllconfig = null;

			try
			{
				try
				{
					if (!string.IsNullOrWhiteSpace(layerConfigVM.ConfigurationGUID))
					{
						layerConfigVM.ConfigurationName = this.Configurations
							.First(x => x.Item.GUID == layerConfigVM.ConfigurationGUID).Item.ConfigurationName;
					}

				}
				catch { }

				return GetConfiguration(layerConfigVM.ConfigurationName);
			}
			catch { }

			return walllconfig;
		}


		#region repository Instancing

		public static WallPlusConfigRepository GetConfigurationsRepository()
		{
			// The factory passes true so the framing folder is created before the repository is
			// loaded.
			return GlobalCache.CacheManager.Get<WallPlusConfigRepository>(() => new WallPlusConfigRepository(WallPlusConfigRepository.GetConfigurationsRepositoryPath(true)));
		}

		/// <summary>
		/// Creates a new instance of Wall Configuration repository
		/// </summary>
		/// <param name="initNewIfNoCache">If true will initilise a new object from the file system. Use this for UI applications etc. </param>
		/// <returns>Wall Plus Configuration Repository</returns>
		public static WallPlusConfigRepository GetCachedConfigurationsRepository(bool initNewIfNoCache = true)
		{
			// With false, it only asks the cache and never builds a repository.
			if (initNewIfNoCache)
			{
				return WallPlusConfigRepository.GetConfigurationsRepository();
			}

			return GlobalCache.CacheManager.Get<WallPlusConfigRepository>();
		}

		public static string GetConfigurationsRepositoryPath(bool createIfNotExists = true)
		{
			string path =
				ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations();


			// A failure to create the folder is swallowed and the path is still returned.
			try
			{
				if (!Directory.Exists(path))
				{
					if (createIfNotExists)
					{
						Directory.CreateDirectory(path);
					}
				}

			}
			catch { }

			return path;
		}
		#endregion

		/// <summary>
		/// Only a non-blank name evicts the cached repository, so saving under an empty name leaves
		/// the cached list unchanged.
		/// </summary>
		public void Persist(FrameConfigurationInfo config, Autodesk.Revit.DB.Document doc = null, string configurationName = "")
		{

			if (config != null)
			{
				config.Persist(configurationName);

				if (!string.IsNullOrWhiteSpace(configurationName))
				{
					GlobalCache.CacheManager.Remove<WallPlusConfigRepository>();
				}
			}
		}
		/// <summary>
		/// Deleting always evicts the cache, so the next cached fetch reloads without the deleted
		/// file.
		/// </summary>
		public void Delete(FrameConfigurationInfo config)
		{
			if (config != null)
			{
				config.DeleteFile();
				GlobalCache.CacheManager.Remove<WallPlusConfigRepository>();
			}
		}

	}
}
