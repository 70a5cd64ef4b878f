/*
 * Entry points for adding or updating frame details on the frames reached from the current
 * selection. ShowAddDetails collects hosts and frames, sorts them by level and id, and clears the
 * selection. It then drops frames that belong to framing groups, and in whole-host groups keeps
 * only frames whose configuration type is DerivedFromStudOut. The user picks a configuration in a
 * dialog, which goes to AddDetailsInFrame. UpdateDetails skips the filtering and the dialog and
 * hands the sorted frames to UpdateDetailsInFrame.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.Common.Providers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.Groups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Common.ValueProviders.Interfaces;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Linq;
using LanmeNo.CollectionExtensions;
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details;

public static class AddDetailsShow
{
    public static Autodesk.Revit.UI.Result ShowAddDetails(Document doc, string addDetailsTitle, string editDetailsTitle)
    {
        var rvtDoc = new UIDocument(doc);
        var frames =
            FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, rvtDoc);
        frames = SortUtilities.SortByLevelAndId(frames);

        SelectionUtils.ClearSelection(rvtDoc);

        frames = FrameGroupUtils.FilterOutFramesInFramingGroup(frames);
        // Only groups flagged IsAllFramesFromHost are narrowed. Groups built from individually
        // selected frames keep every frame.
        frames.Where(x => x.IsAllFramesFromHost).ForEachExt(x =>
        {
            x.Frames.RemoveAll(frame => frame.GetConfigurationType() !=
                                        FrameDetailsConfigurationType.DerivedFromStudOut);
        });
        // Groups emptied by the filters are removed. If none remain, the method returns Cancelled
        // without opening the dialog.
        frames.RemoveAll(x => x.Frames.Count == 0);
        var hasFramesWithType = frames.Any();

        if (hasFramesWithType)
        {
            // The provider reads the last-used configuration name only when it is invoked, not
            // now.
            IProvider<string> provider = new FuncProvider<string>(FrameDetailsConfigurationRepository.GetLastUsedConfigurationName);

            var repository = FrameDetailsConfigurationRepository.GetRepository();
            AddDetailsViewModel viewModel;
            // The callback opens the configuration editor under editDetailsTitle. The setter
            // records the name the user chooses.
            viewModel = new AddDetailsViewModel(repository, () =>
            {
                FrameDetailsShowConfiguration.ShowConfigurationWindow(doc, editDetailsTitle);
            }, FrameDetailsConfigurationRepository.SetLastUsedConfigurationName, provider);

            var addView = new AddDetailsView(viewModel)
            {
                Title = addDetailsTitle
            };
            
            // ShowDialog returns a nullable bool, and only an explicit false cancels here.
            if (addView.ShowDialog() == false)
                return Autodesk.Revit.UI.Result.Cancelled;
            var addViewModel = viewModel;
            var lastUsedConfiguration = addViewModel.SelectedConfiguration;
            // If the selected name matches no stored configuration, control falls through to
            // Cancelled.
            var detailsConfiguration = repository.GetConfiguration(lastUsedConfiguration);
            if (detailsConfiguration != null)
            {
                return new AddDetailsInFrame(doc, frames, detailsConfiguration).AddUpdateDetails(false);
            }
        }

        return Autodesk.Revit.UI.Result.Cancelled;
    }

    public static Autodesk.Revit.UI.Result UpdateDetails(Autodesk.Revit.DB.Document doc)
    {
        var rvtDoc = new UIDocument(doc);
        var frames =
            FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(doc, rvtDoc);
        frames = SortUtilities.SortByLevelAndId(frames);
        SelectionUtils.ClearSelection(rvtDoc);

        // No group or configuration-type filtering is applied on this path.
        if (frames.Any())
        {
            return new UpdateDetailsInFrame(doc, frames).UpdateDetails();
        }

        return Autodesk.Revit.UI.Result.Cancelled;
    }
}
