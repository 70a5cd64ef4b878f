/*
 * Holds the sheathing mark settings a user edits, with default texts, and turns them into a
 * StudMarkParameters record for one frame layer type. The framing host string is read from
 * GLOBAL_STATE at call time, so it reflects the tool state when the call is made rather than when
 * the object was created.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model; 

public class SheathingMarks : UiGroupCaption
{
    public string FramingMember { get; set; } = "Framing Sheathing";
    public string FramingMemberDescription { get; set; } = "Sheathing";
    public string FramingMemberType { get; set; } = "Sheathing";
    public string FramingMemberMark { get; set; } = "SH";
    public string FramingConfiguration { get; set; } = "";
    public string SmartDetailConfiguration { get; set; } = "";
    public string CncConfiguration { get; set; } = "";
    /// <summary>
    /// The result always has a Wood configuration type, whatever layer is passed, and both layer
    /// fields get the same layer description.
    /// </summary>
    public StudMarkParameters ToStudMarkParameters(FrameLayerType flt)
    {
        return new StudMarkParameters
        {
            FramingMember = FramingMember,
            FramingMemberDescription = FramingMemberDescription,
            FramingMemberType = FramingMemberType,
            FramingMemberMark = FramingMemberMark,
            Framing = GLOBAL_STATE.GetToolFrameHostString(),
            FramingLayer = flt.GetDescription(),
            FrameHostLinkFramingType = flt.GetDescription(),
            CncConfiguration = CncConfiguration,
            ConfigurationType = Config.ConfigurationType.Wood,
            AdditionalData = new Dictionary<string,string>
            {
                {"Part Detail Configuration", SmartDetailConfiguration},
                {"Framing Configuration", FramingConfiguration}
            }
        };
    }
}
