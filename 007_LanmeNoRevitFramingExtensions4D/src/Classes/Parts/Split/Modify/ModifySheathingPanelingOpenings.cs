/*
 * Runs the command that reworks sheathing or paneling openings across one or more picked openings
 * and their frames. It reads the picked openings with their frame hosts, finds an opening object
 * from the first pick, then asks the user for one sheathing/paneling part and for a configuration
 * from the form that fits that part's layer kind. The chosen configuration is applied host by host
 * under a progress window: each host's part on the layer equal to the picked part's layer goes
 * through its own ModifyOpeningsPartSplit. The command reports Succeeded only if at least one host
 * changed.
 */
#region Namespaces
#region NET + Framework
using System;
using System.Linq;
#endregion

#region Autodesk

using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using UiApp = Autodesk.Revit.UI.UIApplication;
#endregion
#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    /// <summary>
    /// Modifies opening selected sheathing/paneling part
    /// </summary>
    public static class ModifySheathingPanelingOpenings
    {
        #region Public
        /// <summary>
        /// Modify selected sheathing/paneling part.
        /// </summary>
        /// <param name="uiDoc">UI document</param>
        /// <returns> Revit result </returns>
        public static Autodesk.Revit.UI.Result Modify(Autodesk.Revit.UI.UIDocument uiDoc)
        {
            // Each entry pairs the picked opening elements (Item1) with their frame data (Item2).
            var selectedOpenings = MultipleOpeningModifier.GetMultipleOpeningsMultiPickAndMainFrames(uiDoc);
            SelectionUtils.ClearSelection(uiDoc);

            // With no opening picked, the command ends as Cancelled before any part prompt.
            if (selectedOpenings.Count == 0)
                return Autodesk.Revit.UI.Result.Cancelled;

            // Only the first entry drives the part pick and the form, and its first frame and
            // first opening element give the opening object reused for every host below.
            var wallAndFrames = selectedOpenings.First();

            var framePart = wallAndFrames.Item2.Frames.First();
            var frameHost = wallAndFrames.Item2.FrameHost;
            var opening = framePart.SearchOpening(wallAndFrames.Item1.First().UniqueId, frameHost, false);


            var partFilter = new PartInHostObjectFilter();
            var firstSelectedPart = SheathingPartManagerBase.SelectPart(uiDoc, partFilter, false, "messageSelectSheathingPanelingLayer");
            // Dismissing the part pick ends the command as Failed, not Cancelled.
            if (firstSelectedPart is null)
                return Autodesk.Revit.UI.Result.Failed;
            // This first instance supplies the layer kind, layer and metadata for the form, and
            // the loop replaces it for each host.
            var ModifyOpenings = new ModifyOpeningsPartSplit(uiDoc, firstSelectedPart, opening);

            PartOrSheathingConfiguration configurationProvider;
            // Paneling layers get the part configuration form and other layers the sheathing form,
            // with the same picked part, layer and metadata passed to both.
            if (ModifyOpenings.IsPanelingLayer)

                configurationProvider = SheathingPartManagerBase.PickConfigPanelingOrSheathing<PartConfigurationVM>(uiDoc,
                    ModifyOpenings.Layer.LayerWithLinkInfo.LayerWithLinkInfo,
                    firstSelectedPart,
                    ModifyOpenings.OpeningPartLayerMetadata,
                    TMainWindow2PartOrSheathingConfigurationShower.ShowFormForOpeningsModification);
            else
                configurationProvider = SheathingPartManagerBase.PickConfigPanelingOrSheathing<SheathingConfigurationVM>(uiDoc,
                    ModifyOpenings.Layer.LayerWithLinkInfo.LayerWithLinkInfo,
                    firstSelectedPart,
                    ModifyOpenings.OpeningPartLayerMetadata,
                    TMainWindow2PartOrSheathingConfigurationShower.ShowFormForOpeningsModification);

            bool changed = false;

            // A null provider means no configuration was chosen, so nothing is modified and the
            // result falls through to Failed.
            if (configurationProvider != null)
            {
                // Gathers the UniqueIds of every picked opening across all entries and skips null
                // elements, so the set holds no duplicates; each per-host Modify receives the
                // whole set.
                var openingGuids = selectedOpenings
                    .SelectMany(x => x.Item1)
                    .Where(x => x != null)
                    .Select(x => x.UniqueId)
                    .ToHashSet();

                if (selectedOpenings.Count > 0)
                    Progress.Show(LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingLocalizationUtils.GetString("modifyMultipleSheathingPanelingOpenings", "Modify Multiple Sheathing/Paneling Openings"), true, false);

                for (int i = 0; i < selectedOpenings.Count; i++)
                {
                    // i + 1 makes the counter 1-based, so the third of five hosts reports 3 and 5.
                    Progress.SetStatus(String.Format(Localization.GetString("messageModifyingSheathingPanelingOpenings"), i + 1, selectedOpenings.Count));

                    // Layers are read again from each host, and LayerComparer matches them against
                    // the picked part's layer.
                    var layers = AssemblyPartsByConfigUtilities.GetSheathingPartsWithLinkInfo(selectedOpenings[i].Item2.FrameHost, checkIfPartsAreSplitted: true);
                    var layerForModification = layers.Find(x => LayerComparer.IsEqual(uiDoc.Document, x.LayerWithLinkInfo.Layer, ModifyOpenings.Layer.LayerWithLinkInfo.Layer));
                    // Only the first part of the matched layer is used, and a host with no such
                    // layer or no parts is skipped.
                    var part = layerForModification?.Parts.FirstOrDefault();

                    if (part is not null)
                    {
                        ModifyOpenings = new ModifyOpeningsPartSplit(uiDoc, part, opening);
                        // |= keeps changed true once any host reports a change, so one success
                        // among several hosts still yields Succeeded.
                        changed |= ModifyOpenings.Modify(configurationProvider, openingGuids);
                    }
                }

                Progress.Hide(true);
            }

            if (changed)
                return Autodesk.Revit.UI.Result.Succeeded;
            return Autodesk.Revit.UI.Result.Failed;
        }


        #endregion
    }
}
