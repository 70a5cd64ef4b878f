/*
 * Manages the dimensioning configurations kept as XML files in one folder. The constructor creates
 * the folder, reads the default-name record from it and then calls ReLoad, which deserializes
 * every file into a list sorted by configuration name. When the folder yields nothing, ReLoad
 * deserializes the example file from the component library's Metric folder, calls Persist on it,
 * records its name as the default and reads the folder again. Lookups by name or default work on
 * that loaded list, and each static helper builds a new repository, so every such call reads the
 * disk again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using LanmeNo.Utilities.AppDomainUtils;
// ReSharper disable SuggestVarOrType_BuiltInTypes
// ReSharper disable UseObjectOrCollectionInitializer

namespace LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
	public class AssemblyWorkshopConfigRepository : IConfigurationFilesRepositorySimple<SmartAssembliesSettingsVM>
	{

		#region fields

		/// <summary>
		/// Folder that every load reads and that GetFullPath combines names with.
		/// </summary>
		private readonly string _path;
		/// <summary>
		/// Replaced whole by each ReLoad, which leaves it as a materialized list sorted by
		/// configuration name.
		/// </summary>
		private IEnumerable<DeserializedObjectFromFile<SmartAssembliesSettingsVM>> _configurations;
		private DefaultConfigurationNameProvider _defaultConfigInfo;

		#endregion

		#region Porperies

		public DefaultConfigurationNameProvider DefaultConfigInfo
		{

			get => _defaultConfigInfo;
			set => _defaultConfigInfo = value;
		}

		public IEnumerable<DeserializedObjectFromFile<SmartAssembliesSettingsVM>> Configurations
		{
			get => _configurations;

		}

		#endregion

		#region Constructor

		/// <summary>
		/// A Default Constructor
		/// </summary>
		/// <param name="path">Path</param>
		public AssemblyWorkshopConfigRepository(string path)
		{

			// Failures are swallowed, so the folder may be missing and the configuration list empty.
			try
			{
				_path = path;
				Directory.CreateDirectory(_path);
				_defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
				// The default-name record must be loaded first, because seeding inside ReLoad
				// writes the example's name into it.
				this.ReLoad();

			}
			catch
			{
				if (_configurations == null)
					_configurations = Enumerable.Empty<DeserializedObjectFromFile<SmartAssembliesSettingsVM>>();
			}


		}
		#endregion

		public string GetFullPath(string fileName)
		{
			return Path.Combine(_path, fileName);
		}

		public void ReLoad()
		{
			var provider = new SerializedTypeProvider(_path);
			this._configurations = provider.GetObjectsAndFileInfoFromPath<SmartAssembliesSettingsVM>(false);


			if (!this._configurations.Any())
			{
				// The "as" cast gives null when the file can't be read as this type; then no
				// seeding happens and the list stays empty.
				SmartAssembliesSettingsVM defaultConfigSettingsVm = ApplicationData
					.DeserializeXml(typeof(SmartAssembliesSettingsVM),
						Path.Combine(Path.Combine(ConfigAppDomain.GetComponentLibaryPath(), "Metric"),
						"Example ConfigurationD.xml")) as SmartAssembliesSettingsVM;

				if (defaultConfigSettingsVm != null)
				{
					defaultConfigSettingsVm.Persist("");
					// Making the example the default lets GetDefaultConfig find it by name
					// straight after seeding.
					this.DefaultConfigInfo.ConfigurationName = defaultConfigSettingsVm.ConfigurationName;
					this.DefaultConfigInfo.Persist();

					this._configurations = provider.GetObjectsAndFileInfoFromPath
						<SmartAssembliesSettingsVM>(false);
				}

			}

			// Sorting makes every "first" fallback alphabetical: with "Beta" and "Alpha" loaded,
			// Alpha is returned first.
			this._configurations = this._configurations
				.OrderBy(x => x.Item.ConfigurationName).ToList();
		}

		public DeserializedObjectFromFile<SmartAssembliesSettingsVM> GetDefaultConfig()
		{
			try
			{
				// First throws when no configuration carries the default name, and the catch sends
				// control to the fallback below.
				DeserializedObjectFromFile<SmartAssembliesSettingsVM> config = Configurations
					.First(x => x.Item.ConfigurationName == _defaultConfigInfo.ConfigurationName);

				if (config != null)
					return config;
			}
			catch { }

			// Fallback is the alphabetically first configuration whose name isn't "-1", or null
			// when there is none.
			return
				Configurations.FirstOrDefault(
					x => x.Item.ConfigurationName !=
						 "-1");
		}

		/// <summary>
		/// Never returns null: it tries the default name, then the first loaded configuration, and
		/// if the list is still empty after a reload, First throws and a new empty settings object
		/// is returned.
		/// </summary>
		public SmartAssembliesSettingsVM GetDefaultConfiggg(Autodesk.Revit.DB.Document doc)
		{
			try
			{
				if (!_configurations.Any())
					ReLoad();

				SmartAssembliesSettingsVM config = GetConfigBaseInfo()
					.FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo.ConfigurationName);

				if (config != null)
					return config;

				config = GetConfigBaseInfo().First();

				if (config != null)
					return config;

			}

			catch { }

			return new SmartAssembliesSettingsVM();
		}

		/// <summary>
		/// Unwraps the loaded items in sorted order, skipping null wrappers; an exception partway
		/// returns the items gathered so far.
		/// </summary>
		public List<SmartAssembliesSettingsVM> GetConfigBaseInfo()
		{
			var listOfConfigs = new List<SmartAssembliesSettingsVM>();

			try
			{
				foreach (DeserializedObjectFromFile<SmartAssembliesSettingsVM> i in this.Configurations)
				{
					if (i != null)
					{
						listOfConfigs.Add(i.Item);
					}
				}

			}
			catch { }

			return listOfConfigs;
		}

		/// <summary>
		/// When no name matches, FirstOrDefault gives null, reading Item then throws, and the catch
		/// turns this into a null result.
		/// </summary>
		public SmartAssembliesSettingsVM GetConfiguration(string name)
		{
			SmartAssembliesSettingsVM walllconfig = null;

			try
			{
				walllconfig = this.Configurations
					.FirstOrDefault(x => x.Item.ConfigurationName == name).Item;

			}
			catch { }

			return walllconfig;
		}

		public SmartAssembliesSettingsVM GetDefaultConfig(LanmeNo.Revit.FramingExtensions4D.Frame.Layers.FrameLayerType frameLayerType)
		{
			return null;
		}

		/// <summary>
		/// Gets a default configuraton based on the current Revit document.
		/// </summary>
		public static SmartAssembliesSettingsVM GetDefaultConfig(Autodesk.Revit.DB.Document doc)
		{
			// A new repository is built on each call, so the files are reread every time.
			return GetRepository().GetDefaultConfiggg(doc);
		}

		public static SmartAssembliesSettingsVM GetConfigByName(Autodesk.Revit.DB.Document doc, string configurationName)
		{
			return GetRepository().GetConfiguration(configurationName);
		}

		public static AssemblyWorkshopConfigRepository GetRepository()
		{
			return new AssemblyWorkshopConfigRepository(GLOBAL_PARAMETERS.GetDimensioningConfigPath());
		}
	}
}
