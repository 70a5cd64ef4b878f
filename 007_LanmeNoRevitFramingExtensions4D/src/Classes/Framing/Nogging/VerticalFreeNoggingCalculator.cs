/*
 * Turns a frame's saved vertical free nogging settings into the vertical lines and beams that
 * noggings are placed between. The constructor stores the host and frame, and GetMainFrameLines
 * reads both. The settings always come from the stored frame, but the geometry comes from the
 * frame chosen by the caller's flag. Any failure leaves the caller with an empty list rather than
 * an exception.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using HelixToolkit.Wpf;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;

public class VerticalFreeNoggingCalculator

{

    private readonly FramingHost _frameHost;

    /// <summary>
    /// Always supplies the nogging settings, even when the lines are read from its main frame.
    /// </summary>
    private readonly TotalFrame _frame;

    private TwoArrayNoggingsManager _twoArrayManager;



    public VerticalFreeNoggingCalculator(FramingHost frameHost, TotalFrame frame)

    {

        _frameHost = frameHost;

        _frame = frame;

    }



    #region Get Revit Lines

    /// <summary>
    /// True reads lines from the stored frame itself; false asks TotalFrameUtils for the main frame
    /// aligned with it.
    /// </summary>
    public List<LineBeamAndSegmentUID> GetMainFrameLines(bool isByCurrentFrame)

    {

        var linesAndbeamsList = new List<LineBeamAndSegmentUID>();

        try

        {

            TotalFrame mainFrame;

            if (isByCurrentFrame)

            {

                mainFrame = _frame;

            }

            else

            {

                mainFrame = TotalFrameUtils.GetMainFrameForAlignWithMainFrame(_frameHost, _frame);

            }

            if (mainFrame != null)

            {

                // The settings are read from _frame even when mainFrame is a different frame, so
                // the main frame's lines are gathered using this frame's nogging settings.
                var settingsInfo = _frame.VerticalFreeNoggingManager.Settings.Settings as VerticalFreeNogingInfo;

                if (settingsInfo is not null)

                {

                    var frameParameter = settingsInfo.Settings;

                    // This flag is cleared on the settings object before the query, so the lookup
                    // does not skip built-in-place openings.
                    frameParameter.OpeningSettings.DontTakeBuildInPlace = false;

                    linesAndbeamsList = TotalFrameUtils.GetVerticalLinesAndBeams(mainFrame, _frameHost.Document, null, frameParameter, true);

                }

            }

        }

        catch (System.Exception ex)

        {

            System.Diagnostics.Trace.WriteLine(ex);

        }

        // The list is empty when no main frame is found, when the settings are not
        // VerticalFreeNogingInfo, or when any step throws.
        return linesAndbeamsList;

    }



    #endregion





}
