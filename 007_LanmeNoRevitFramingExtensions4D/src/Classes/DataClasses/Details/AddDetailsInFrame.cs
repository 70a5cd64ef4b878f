/*
 * Applies one details configuration to every frame in a list of host-and-frame groups, rebuilds
 * each frame's details and saves the result, showing a progress window while it works.
 * AddUpdateDetails drives the loop. For each frame it calls AssignDetailsConfiguration with a
 * separate clone of the shared configuration, then gets the frame's updater, deletes the existing
 * details, regenerates them, writes the framing mark and persists the changes. The progress window
 * opens before the loop and is hidden in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Ac.Mui;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;

public class AddDetailsInFrame
{
    private Document _doc;
    private readonly List<WallAndFrames> _frames;
    /// <summary>
    /// Set once by the constructor, then checked against the document's material types and cloned
    /// for each frame.
    /// </summary>
    private FrameDetailsConfiguration? _detailsConfiguration;

    public AddDetailsInFrame(Document doc, List<WallAndFrames> frames, FrameDetailsConfiguration detailsConfiguration)
    {
        _doc = doc;
        _frames = frames;
        _detailsConfiguration = detailsConfiguration;
    }

    /// <summary>
    /// fromModifyDetails only chooses the progress texts. Returns Succeeded only when every frame
    /// is processed. Returns Cancelled when an updater's UpdateDetails returns true or when any
    /// exception is thrown, and the exception is swallowed.
    /// </summary>
    public Autodesk.Revit.UI.Result AddUpdateDetails(bool fromModifyDetails)
    {
        try
        {
            var message = Localization.GetString("globalMessageAddingDetails"); 
            var multiMessage = Localization.GetString("globalMessageAddingDetailsMulti"); 
            if (fromModifyDetails)
            {
                message = Localization.GetString("globalMessageUpdatingDetails");
                multiMessage = Localization.GetString("globalMessageUpdatingDetailsMulti");
            }
            
            FramingUpdater.StartProgress(true, message);

            var matSettings = DefaultSettingsUtilities.InitMaterialClassTypes(_doc);
            FrameDetailsConfigurationUtils.IsAllTypesValid(_detailsConfiguration, matSettings);

            // Uses the same null filter as the loop, so the counter ends exactly at total. For
            // example, groups with 3 frames, 2 frames and null Frames give 5.
            var total = _frames.Where(x => x.Frames != null).Sum(x => x.Frames.Count);
            var count = 0;

            foreach (var wallsAndFramesIn in _frames.Where(x => x.Frames != null))
            foreach (var frame in wallsAndFramesIn.Frames)
            {
                // The prefix increment makes the first status read 1 of total, not 0.
                Progress.SetStatus(string.Format(multiMessage, ++count, total));
                // Each frame gets its own clone, so settings assigned to one frame are not the
                // same instance as another frame's.
                AssignDetailsConfiguration(frame, ObjectCopier.CloneXML(_detailsConfiguration));
                var framer = FramingUpdater.GetUpdaterForFrame(wallsAndFramesIn.FrameHost, frame);
                // Old details are removed before UpdateDetails regenerates them from the newly
                // assigned configuration.
                FramingUpdater.DeleteAllDetails(frame, _doc);
                // A true result stops the whole run. Frames handled earlier have already been
                // persisted.
                if (framer.UpdateDetails(true))
                    return Autodesk.Revit.UI.Result.Cancelled;

                framer.GetFrameMarker().WriteFramingMarkForDetails(framer._frameManager.Frame);
                framer.PersistChanges();
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }
        catch
        {
            // ignored
        }
        finally
        {
            // Runs on success, on cancel and after a swallowed exception, so the progress window
            // is not left open.
            if (Progress.IsShown)
                Progress.Hide(true);
        }

        return Autodesk.Revit.UI.Result.Cancelled;
    }

    /// <summary>
    /// Sets the frame's details identity and points its four managers at the matching configuration
    /// sections. Managers that already exist keep their instance and only get new settings. Null
    /// managers are created, with the boolean flags separating the plate case from the stud/joist
    /// case. Any exception is ignored, so a frame can end up only partly assigned.
    /// </summary>
    public static void AssignDetailsConfiguration(TotalFrame frame, FrameDetailsConfiguration detailsConfiguration)
    {
        try
        {
            var configuration = detailsConfiguration;

            frame.FrameDetailsId = new FrameDetailsIdentity(configuration);

            if (frame.DetailsOnHorizontalManager == null)
                frame.DetailsOnHorizontalManager =
                    new VerticalHolesManager(configuration.DetailsOnPlates, true, false);
            else
                frame.DetailsOnHorizontalManager.VertHoleSettings = configuration.DetailsOnPlates;

            if (frame.DetailsOnStudsJoistsManager == null)
                frame.DetailsOnStudsJoistsManager =
                    new VerticalHolesManager(configuration.DetailsOnStud, false, true);
            else
                frame.DetailsOnStudsJoistsManager.VertHoleSettings = configuration.DetailsOnStud;

            if (frame.VerticalHoleManager == null)
                frame.VerticalHoleManager = new VerticalHolesManager(configuration.HolesOnPlates);
            else
                frame.VerticalHoleManager.VertHoleSettings = configuration.HolesOnPlates;
            if (frame.AdditionalDetailsManager == null)
                frame.AdditionalDetailsManager =
                    new AdditionalDetails.AdditionalDetailsManager(configuration.AdditionalDetails);
            else
                frame.AdditionalDetailsManager.Settings = configuration.AdditionalDetails;
        }
        catch (Exception)
        {
            // ignored
        }
    }
}
