/*
 * Describes one export destination configuration as it is serialized to XML: the destination
 * directory list, the common export options, and the file and folder naming settings. Get loads
 * the default file or creates a new configuration, then makes sure Items holds exactly one entry.
 * GetPath returns that entry's directory, or null when the default CNC directory type is chosen.
 * Persist writes either to the default file or to a file named after ConfigurationName. Properties
 * marked XmlIgnore serve only for display and are not saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Utilities.AppDomainUtils;
using System.Xml.Serialization;
using System.Windows;
using LanmeNo.Repository.Configuration;

namespace LanmeNo.CncUtils.ExportDestination.Model;

public class CncExportDestinationConfiguration : IXmlConfiguration, IXmlConfigurationWithPersistance<CncExportDestinationConfiguration>
{
    /// <summary>
    /// Treated as a single destination: Get and the repository replace any list whose count is not
    /// one, and GetPath reads only the first entry.
    /// </summary>
    public List<MultiSelectItemWithBrowseCommandModel> Items { get; set; } = new List<MultiSelectItemWithBrowseCommandModel>();

    public CncExportCommonConfiguration CommonConfiguration { get; set; } = new CncExportCommonConfiguration();

    public ExportFileNameSettings FileNameSettings { get; set; } = new ExportFileNameSettings();

    public ExportFileNameSettings FolderNameSettings { get; set; } = new ExportFileNameSettings();

    [XmlIgnore]
    public string SelectColumnCaption { get; set; } = "";

    [XmlIgnore]
    public string DisplayColumnCaption { get; set; } = Localization.GetString("labelCustomExportDirectory");
    public string ConfigurationName { get; set; } = "ExportDirectoryConfiguration";

    /// <summary>
    /// Each new instance gets a fresh GUID; loading a saved file replaces it with the stored value.
    /// </summary>
    public string GUID { get; set; } = System.Guid.NewGuid().ToString();

    public CncExportDestinationConfiguration()
    {
    }

    public CncExportDirectoryLocation ExportDirectoryType { get; set; }

    [XmlIgnore]
    public Visibility SelectCheckboxVisibility
    {
        get
        {
            return Visibility.Collapsed;
        }
    }

    public bool IsPedefinedConfig { get; set; }

    public static  CncExportDestinationConfiguration  Get()
    {
        CncExportDestinationConfiguration conifg = null;
            conifg = ApplicationData.DeserializeXml(typeof(CncExportDestinationConfiguration), "ExportDirectoryConfiguration.xml") as CncExportDestinationConfiguration;

        if(conifg == null)
        {
            conifg = new CncExportDestinationConfiguration();
        }

        // For example, a saved list with zero or two directories is replaced by one entry for the
        // application data and tool folder.
        if (conifg.Items == null || conifg.Items.Count != 1)
        {
            conifg.Items = new List<Revit.FramingExtensions4D.Classes.Library.MultiSelectItemWithBrowseCommandModel>()
                    {
                        new MultiSelectItemWithBrowseCommandModel()
                        {
                            Item = ApplicationData.GetApplicationDataAndToolFolder(),
                            DisplayName = string.Empty
                        }
                    };
        }

        return conifg;
    }

    public  string GetPath()
    {
        // Null tells the caller to use the default CNC directory. Otherwise First() needs Items to
        // be non-empty, which Get ensures.
        if (ExportDirectoryType == CncExportDirectoryLocation.ProjectDirectory)
        {
            return null;
        }
        else
        {
            return Items.First().Item;
        }

    }

    public bool Persist(string name = "")
    {
        try
        {

            // With no name, the default file that Get reads is written. With any name, the file
            // name comes from ConfigurationName, and the name argument itself is not part of it.
            if (string.IsNullOrWhiteSpace(name))
            {
                ApplicationData.SerializeXml(this, "ExportDirectoryConfiguration.xml");

            }
            else
            {
                ApplicationData.SerializeXml(this, ConfigurationName + ".xml");

            }
        }
        catch
        {
            return false;
        }

        return true;
    }
}
