/*
 * Holds the data for one vertical free nogging rule: the shared nogging fields, which frame the
 * noggings follow, the fetch settings that pick the frame members they align with, and whether
 * sills and headers split them. The split flag stays null until it is first read, and that read
 * takes its default from AddByFrame, so AddByFrame should be set before then.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class VerticalFreeNogingInfo : NoggingInfo
{
    private bool? _sillHeaderSplitsNoggingsOnEndPoints;

    public FrameSource AddByFrame { get; set; }

    public FetchVerticalLinesAndBeamsSettings Settings = FetchVerticalLinesAndBeamsSettings.GetDefaultSettings();

    public VerticalFreeNogingInfo()
    {
    }

    public bool? SillHeaderSplitsNoggingsOnEndPoints
    {
        get
        {
            // Defaults to true only when the frame source is CurrentFrame, and the stored default
            // is kept even if AddByFrame changes later.
            _sillHeaderSplitsNoggingsOnEndPoints ??= (AddByFrame == FrameSource.CurrentFrame);
            return _sillHeaderSplitsNoggingsOnEndPoints;
        }
        set => _sillHeaderSplitsNoggingsOnEndPoints = value;
    }

    public VerticalFreeNogingInfo(NoggingInfo fromBase) : this()
    {
        CopyFields(fromBase);
    }
    public VerticalFreeNogingInfo(VerticalFreeNogingInfo fromBase, bool temp) : this(fromBase)
    {
        Settings = fromBase.Settings;
        AddByFrame = fromBase.AddByFrame;
        // Reading the source's property also fixes its lazy default on the source, so the copy
        // always gets a concrete value.
        SillHeaderSplitsNoggingsOnEndPoints = fromBase.SillHeaderSplitsNoggingsOnEndPoints;
    }
}
