/*
 * Seeds per-user configuration folders from an installed library. Most public methods look for one
 * named XML folder under the library path, make sure the destination folder exists, and pass the
 * source file list to the private copier. That copier copies each missing file plus a subfolder
 * that has the file's name without its extension. Destinations are only seeded when first created
 * (framing) or when they hold no files (the rest), so later runs leave existing user files alone.
 * Every public method swallows all exceptions, so a failure leaves a destination partly filled
 * with no error reported.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley;
using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public static class CopyFilesFromLibraryService
	{

		/// <summary>
		/// Framing files are copied only on the run that creates the repository folder; if that
		/// folder already exists, even empty, nothing is copied.
		/// </summary>
		public static void CopyFramingConfigurationFiles(string libraryPath)
		{
			try
			{
				string imperialConfFolder = Path.Combine(libraryPath, "configs");
				if (InputOutputUtilities.DirectoryExists(imperialConfFolder))
				{
					// GetFiles returns full paths, which the private copier relies on when it
					// combines them with the source folder.
					var allFiles = Directory.GetFiles(imperialConfFolder, "*.xml").ToList();

					string xmlConfigDirPath = WallPlusConfigRepository.GetConfigurationsRepositoryPath(false);
					if (!Directory.Exists(xmlConfigDirPath))
					{
						Directory.CreateDirectory(xmlConfigDirPath);
						CopyFramingConfigurationFiles(xmlConfigDirPath, imperialConfFolder, allFiles);
					}
					
				}
			}
			catch { }
		}
		public static void CopyWorkshopConfigurations(string installedLibraryLocation)
		{
			try
			{
				// A name listed twice does no harm: on its second pass the destination file
				// already exists, so it is skipped.
				List<string> aas = new List<string>();
				aas.Add("AssemblyViewsConfig.xml");
				aas.Add("FramingFrontConfig.xml");
				aas.Add("MaterialTakeOffTemplate.xml");
				aas.Add("PartListTemplate.xml");
				aas.Add("SheetingFrontConfig.xml");
				aas.Add("SheetingTopConfig.xml");
				aas.Add("SheetTemplate.xml");
				aas.Add("TagTemplate.xml");
				aas.Add("ScheduleTemplate.xml");
				aas.Add("FramingFrontConfig.xml");
				aas.Add("SheetingFrontConfig.xml");
				aas.Add("SheetingTopConfig.xml");


				// The source defaults to the imperial library and switches to the current display
				// unit only when metric and imperial assembly view configs are kept separately.
				string ll = LibraryUtilities.GetLibraryLocation(DisplayUnit.IMPERIAL, installedLibraryLocation, false);
				if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
				{
					ll = LibraryUtilities.GetLibraryLocation(GLOBAL_PARAMETERS.DUT, installedLibraryLocation, false);
				}

				CopyAssemblyViewConfigs(aas, ll);
			}
			catch { }
		}

		private static void CopyAssemblyViewConfigs(List<string> aas, string ll)
		{
			try
			{
				var path = LanmeNo.Utilities.AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
				// Destination is the application data tool folder unless this configuration check
				// passes, in which case files go under "Workshop Configurations" in the framing
				// tools folder.
				if (AppDomainUtils.ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
				{
					path = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder();
					path = Path.Combine(path, "Workshop Configurations");
				}

				foreach (var aa in aas)
                {
					string cc = Path.Combine(path, aa);
					// With separate unit configs, each file goes one level deeper, into a
					// subfolder named by the configuration prefix.
					if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
					{
						cc = Path.Combine(path, GLOBAL_PARAMETERS.CONF_PREFIX, aa);
					}

					// Taking the directory of the full target path also creates that prefix
					// subfolder when it is used.
					string directoryInfo = Path.GetDirectoryName(cc);
					if (!Directory.Exists(directoryInfo))
					{
						Directory.CreateDirectory(directoryInfo);
					}

					// Existing destination files are never replaced, so user edits survive; a
					// missing source file is skipped silently.
					if (!File.Exists(cc))
					{
						string m = Path.Combine(ll, aa);
						// The inner catch keeps one failed copy from stopping the rest of the
						// list.
						try
						{
							if (InputOutputUtilities.FileExists(m))
							{
								File.Copy(m, cc, true);
							}
						}
						catch { }
					}
				}
				
			}
			catch { }
		}

		/// <summary>
		/// GetFiles checks only the top level, so a destination holding just subfolders still
		/// counts as empty and gets seeded.
		/// </summary>
		public static void CopySheathingConfigurationFiles(string libraryPath)
		{
			try
			{
				string metricConfFolder = Path.Combine(libraryPath, "Sheathing Configurations");
				if (Directory.Exists(metricConfFolder))
				{
					var allFiles = Directory.GetFiles(metricConfFolder, "*.xml").ToList();
					string xmlTemplatesFolderInAppData = GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath();
					if (!Directory.Exists(xmlTemplatesFolderInAppData))
					{
						Directory.CreateDirectory(xmlTemplatesFolderInAppData);
					}

					if (!Directory.GetFiles(xmlTemplatesFolderInAppData).Any())
					{
						CopyFramingConfigurationFiles(xmlTemplatesFolderInAppData, metricConfFolder, allFiles);
					}
				}
			}
			catch { }
		}
		/// <summary>
		/// Same seeding pattern as sheathing, but from the "Part Configurations" library folder
		/// into the split parts config path.
		/// </summary>
		public static void CopyPanelingConfigurationFiles(string libraryPath)
		{
			try
			{
				string metricConfFolder = Path.Combine(libraryPath, "Part Configurations");
				if (Directory.Exists(metricConfFolder))
				{
					var allFiles = Directory.GetFiles(metricConfFolder, "*.xml").ToList();
					string xmlTemplatesFolderInAppData = GLOBAL_PARAMETERS.GetSplitPartsConfigPath();
					if (!Directory.Exists(xmlTemplatesFolderInAppData))
					{
						Directory.CreateDirectory(xmlTemplatesFolderInAppData);
					}

					if (!Directory.GetFiles(xmlTemplatesFolderInAppData).Any())
					{
						CopyFramingConfigurationFiles(xmlTemplatesFolderInAppData, metricConfFolder, allFiles);
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Same pattern, but the destination path is looked up by the folder name itself.
		/// </summary>
		public static void CopySelectionFiltersConfigurationsFiles(string libraryPath)
		{
			try
			{
				string metricConfFolder = Path.Combine(libraryPath, "Selection Filters Configurations");
				if (Directory.Exists(metricConfFolder))
				{
					var allFiles = Directory.GetFiles(metricConfFolder, "*.xml").ToList();
					string xmlTemplatesFolderInAppData = GLOBAL_PARAMETERS.GetConfigPath("Selection Filters Configurations", false);
					if (!Directory.Exists(xmlTemplatesFolderInAppData))
					{
						Directory.CreateDirectory(xmlTemplatesFolderInAppData);
					}

					if (!Directory.GetFiles(xmlTemplatesFolderInAppData).Any())
					{
						CopyFramingConfigurationFiles(xmlTemplatesFolderInAppData, metricConfFolder, allFiles);
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Same pattern, with the destination supplied by the hip/valley config repository.
		/// </summary>
		public static void CopyHipValleyConfigurationFiles(string libraryPath)
		{
			try
			{
				string metricConfFolder = Path.Combine(libraryPath, "HipValley Configurations");
				if (Directory.Exists(metricConfFolder))
				{
					var allFiles = Directory.GetFiles(metricConfFolder, "*.xml").ToList();
					string xmlTemplatesFolderInAppData = LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley.HipValleyConfigRepository.GetPathToConfigs();
					if (!Directory.Exists(xmlTemplatesFolderInAppData))
					{
						Directory.CreateDirectory(xmlTemplatesFolderInAppData);
					}

					if (!Directory.GetFiles(xmlTemplatesFolderInAppData).Any())
					{
						CopyFramingConfigurationFiles(xmlTemplatesFolderInAppData, metricConfFolder, allFiles);
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Same pattern, with the destination supplied by the hip/valley mark repository.
		/// </summary>
		public static void CopyHipValleyMarkConfigurationFiles(string metricLibraryPath)
		{
			try
			{
				string metricConfFolder = Path.Combine(metricLibraryPath, "HipValley Marks");
				if (Directory.Exists(metricConfFolder))
				{
					var allFiles = Directory.GetFiles(metricConfFolder, "*.xml").ToList();
					string xmlTemplatesFolderInAppData = LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark.HipValleyMarkRepository.GetPathToConfigs();
					if (!Directory.Exists(xmlTemplatesFolderInAppData))
					{
						Directory.CreateDirectory(xmlTemplatesFolderInAppData);
					}

					if (!Directory.GetFiles(xmlTemplatesFolderInAppData).Any())
					{
						CopyFramingConfigurationFiles(xmlTemplatesFolderInAppData, metricConfFolder, allFiles);
					}
				}
			}
			catch { }
		}



		/// <summary>
		/// No try block here, so the first exception goes up to the caller's catch and ends the
		/// loop, leaving the remaining files uncopied.
		/// </summary>
		private static void CopyFramingConfigurationFiles(string dest, string ll, List<string> toCopy)
		{
			foreach (var pp in toCopy)
			{
				string filePathInConfig = Path.Combine(dest, Path.GetFileName(pp));
				// toCopy holds full paths, and Path.Combine returns the second argument when it is
				// rooted, so sourceFile is just pp. For example, "C:\Lib\configs\Wall.xml" stays
				// the same.
				string sourceFile = Path.Combine(ll, pp);
				if (!File.Exists(filePathInConfig))
				{
					if (File.Exists(sourceFile))
					{
						File.Copy(sourceFile, filePathInConfig, true);
						// After a new config file is copied, its companion folder is copied too;
						// for "Wall.xml" that is the folder "Wall".
						CopyOpeningConfigs(dest, ll, Path.GetFileNameWithoutExtension(pp));
					}
				}
				else
				{
					// A config that already exists still has its companion folder merged, so
					// opening configs can be added to an existing install.
					if (File.Exists(sourceFile))
					{
						CopyOpeningConfigs(dest, ll, Path.GetFileNameWithoutExtension(pp));
					}
				}
			}
		}

		/// <summary>
		/// Copies the XML files from the source subfolder named after a config into a destination
		/// subfolder of the same name. It does nothing when the source subfolder is missing, and
		/// swallows errors so the caller's loop continues.
		/// </summary>
		private static void CopyOpeningConfigs(string dest, string ll, string framingConfigNameWithoutExtension)
		{
			try
			{
				string sourceFolder = Path.Combine(ll, framingConfigNameWithoutExtension);
				if (Directory.Exists(sourceFolder))
				{
					string toCopyTo = Path.Combine(dest, framingConfigNameWithoutExtension);
					if (!Directory.Exists(toCopyTo))
					{
						Directory.CreateDirectory(toCopyTo);
					}
					InputOutputUtilities.CopyDirectoryAndSubDirectories(sourceFolder, toCopyTo, false, "*.xml");
				}
			}
			catch { }
		}
	}

	
}
