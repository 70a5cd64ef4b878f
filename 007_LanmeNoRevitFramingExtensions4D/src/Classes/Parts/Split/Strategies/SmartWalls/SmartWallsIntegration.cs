/*
 * The SmartWalls side of a sheathing split: it holds the configuration's special split settings
 * (the split tab) and tells the splitting strategies whether the sheets are divided by the
 * framing part's sheet dimensions. Written from its callers in the split strategies.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;

using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

public partial class SmartWallsIntegration
{
    private readonly Document _doc;
    private readonly Func<SheathingOpeningType, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string, OpeningWidthSettings>
        _getOpeningSettings;

    public SmartWallsIntegration(SheathingSplitSettings settings, Document doc,
        Func<SheathingOpeningType, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string, OpeningWidthSettings> getOpeningSettings)
    {
        Settings = settings;
        _doc = doc;
        _getOpeningSettings = getOpeningSettings;
    }

    public SheathingSplitSettings Settings { get; }

    /// <summary>True when the configuration's split tab is in use: the part is then divided by its sheet dimensions.</summary>
    public bool IsGenerateDivisionsByFramingPartDimensionsEnabled() => Settings?.IsSplitTabEnabled == true;
}
