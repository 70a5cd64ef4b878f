/*
 * Holds the common export options for inverting labels and commands. Each option has one value for
 * roofs, one for floors and ceilings, and one for all other hosts. IsInverseLabelsForHost and
 * IsInverseCommandsForHost choose the value from the host element's category. The read-only
 * Visibility properties show or hide window controls according to the CNC type of the default CNC
 * configuration, which they read again on every get.
 */
using LanmeNo.ElementUtils;
using System.Windows;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using System.Linq;
using System.Collections.Generic;

namespace LanmeNo.CncUtils.ExportDestination.Model;

public class CncExportCommonConfiguration 
{
    public bool IsInverseLabels { get; set; }

    /// <summary>
    /// Stays null until it is set or first read. On first read the getter copies IsInverseLabels,
    /// so an older saved file without a floor value starts from the general setting. For example,
    /// if IsInverseLabels is true and the floor value was never set, this returns true and keeps
    /// returning true even after IsInverseLabels is later changed to false.
    /// </summary>
    private bool? _isInverseLabelsFloor; 
    public bool IsInverseLabelsFloor 
    { 
        get 
        {
            _isInverseLabelsFloor ??= IsInverseLabels;
            return _isInverseLabelsFloor.Value;
        }
        set { _isInverseLabelsFloor = value; }
    }

   
    /// <summary>
    /// Falls back to IsInverseLabels in the same way as the floor value and is fixed after its
    /// first read.
    /// </summary>
    private bool? _isInverseLabelsRoof;
    public bool IsInverseLabelsRoof
    {
        get
        {
            _isInverseLabelsRoof ??= IsInverseLabels;
            return _isInverseLabelsRoof.Value;
        }
        set { _isInverseLabelsRoof = value; }
    }

    public bool IsInverseLabelsForHost(Element element)
    {
        // Roofs are tested first, floors and ceilings share one value, and any other category, a
        // wall for example, gets the general IsInverseLabels.
        if (element.IsElementOfCategory(BuiltInCategory.OST_Roofs))
        {
            return IsInverseLabelsRoof;
        }
        else if (element.IsElementOfCategory(BuiltInCategory.OST_Floors, BuiltInCategory.OST_Ceilings))
        {
            return IsInverseLabelsFloor;
        }
        else
        {
            return IsInverseLabels;
        }
    }

    public bool IsInverseCommands { get; set; }

    /// <summary>
    /// Unlike the label values, the floor and roof command values have no fallback; they default to
    /// false whatever IsInverseCommands holds.
    /// </summary>
    public bool IsInverseCommandsFloor { get; set; }

    public bool IsInverseCommandsRoof { get; set; }


    /// <summary>
    /// Kept out of the saved XML, so after every load it is false.
    /// </summary>
    [XmlIgnore]
    public bool AllowMiddleToMiddleInversion { get; set; }

    public bool AnalyzeCutsInConnections { get; set; }
    public bool PinnacleRecalculateOrigin { get; set; }


    public bool IsInverseCommandsForHost(Element element)
    {
        // Same category order as for labels: roof value, then the shared floor and ceiling value,
        // then the general value.
        if (element.IsElementOfCategory(BuiltInCategory.OST_Roofs))
        {
            return IsInverseCommandsRoof;
        }
        else if (element.IsElementOfCategory(BuiltInCategory.OST_Floors, BuiltInCategory.OST_Ceilings))
        {
            return IsInverseCommandsFloor;
        }
        else
        {
            return IsInverseCommands;
        }
    }


    /// <summary>
    /// This default applies to new configurations and to saved files that lack this element.
    /// </summary>
    public double PinacleLabelDistance { get; set; } = 0.3280839;

    public Visibility InverseLabelCheckboxControlVisibility
    {
        get
        {
            return GetInverseLabelCheckboxControlVisibility();
        }
    }


    public Visibility AdditionalSettingsControlVisibility
    {
        get
        {
            return GetAdditionalSettingsControlVisibility();
        }
    }

    public Visibility PinnacleSettingsVisibility
    {
        get
        {
            // A new CncConfigRepositoryDummy is read on every get, so the result follows the
            // current default CNC type; a null Item gives Collapsed.
            var configDummy = new CncConfigRepositoryDummy(string.Empty);


            var config = configDummy.GetDefaultConfig().Item;

            if (config != null)
            {
                var type = config.CNC_Type;

                if (type.IsPinnacle())
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Collapsed;
        }
    }

    private Visibility GetInverseLabelCheckboxControlVisibility()
    {
        var configDummy = new CncConfigRepositoryDummy(string.Empty);

        var config = configDummy.GetDefaultConfig().Item;

        if (config != null)
        {
            var type = config.CNC_Type;

            // Visible only for types where IsHowick or IsPinnacle returns true.
            if (type.IsHowick() || type.IsPinnacle())
            {
                return Visibility.Visible;
            }
        }

        return Visibility.Collapsed;
    }

    /// <summary>
    /// Returns Visible if any of the listed control visibilities is Visible. With its single entry,
    /// the result equals GetInverseLabelCheckboxControlVisibility.
    /// </summary>
    private Visibility GetAdditionalSettingsControlVisibility()
    {
        var visibilityGetters = new List<Visibility>()
        {
            GetInverseLabelCheckboxControlVisibility()
        };

        if(visibilityGetters.Any(x=>x == Visibility.Visible))
        {
            return Visibility.Visible;
        }
        else
        {
            return Visibility.Collapsed;
        }
    }
}
