/*
 * Resets framed walls, or a single opening, to the default framing configuration while a
 * cancellable progress dialog is shown. Both entry points get a host's layer configuration from
 * its host type and take a FrameConfigurationInfo for each frame from the global repository. They
 * check it against the shared GLOBAL_SETTINGS type caches, apply the defaults, and rebuild the
 * frame with FramingUpdater in its own committed transaction. SetDefaultSettingsToFrame pushes the
 * defaults onto a frame and its openings, T-joins, side segments, noggings and bracing, and
 * ApplySettingsToOpening does the same for one opening. An exception in an entry point becomes
 * Result.Failed, and a finally block hides the dialog on every return.
 */
using System;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes
{
    public static class FrameDefaultUtilities
    {
        /// <summary>
        /// Returns Succeeded; Cancelled when the user presses the progress cancel button; or Failed
        /// when any step throws. An empty list succeeds without clearing the selection or showing
        /// the dialog.
        /// </summary>
        public static Autodesk.Revit.UI.Result ChangeWallFramingToDefault(List<WallAndFrames> selectedWalls, UIDocument uiDoc, Action<FramingHost> frameHostStructureChanged)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                if (selectedWalls.Count > 0)
                {
                    // Walls are processed in level and element id order, not in the order they
                    // were selected.
                    selectedWalls = SortUtilities.SortByLevelAndId(selectedWalls);
                    LanmeNo.ElementUtils.SelectionUtils.ClearSelection(uiDoc);
                    var globalConfig = WallPlusConfigRepository.GetConfigurationsRepository();
                    Progress.Show(FramingLocalizationUtils.GetString("messageChangingWallFrameConfiguration", ""), true, false);
                    Progress.ShowCancelButton();
                    int wallCounter = 0;
                    // The total counts frames, not walls. Two walls with 3 and 2 frames give 5,
                    // and the status runs from 1 of 5 to 5 of 5. Null entries add 0, and walls
                    // skipped below never advance the counter, so the count can stop short of the
                    // total.
                    int totalWallsCount = selectedWalls.Sum(x => x == null ? 0 : x.Frames.Count);
                    foreach (WallAndFrames selectedFrame in selectedWalls)
                    {
                        // The layer configuration comes only from the parent host's type; a null
                        // result skips the whole wall.
                        HostObjectAttrbutesAndLayerInfo hostLayerConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(LanmeNo.ElementUtils.HostObjectUtilities.GetHostObjectType(selectedFrame.FrameHost.ParentHost));
                        if (hostLayerConfig != null)
                        {
                            var frames = selectedFrame.Frames;
                            if (frames != null && frames.Count > 0)
                            {
                                // If any frame lacks a main layer, none of this wall's frames are
                                // rebuilt. The structure-changed callback runs while the dialog is
                                // hidden, the dialog is shown again, and the loop moves on to the
                                // next wall.
                                if (frames.Any(x => x.LayerInfo.MainLayer == null))
                                {
                                    Progress.Hide(false);
                                    frameHostStructureChanged(selectedFrame.FrameHost);
                                    Progress.Show(false, false);
                                    continue;
                                }

                                foreach (var frame in frames)
                                {
                                    // The counter is incremented here, before the null and
                                    // configuration checks, so frames that end up skipped still
                                    // advance the displayed count.
                                    Progress.SetStatus(string.Format(FramingLocalizationUtils.GetString("messageUpdatingMultipleFrames", ""),
                                        ++wallCounter,
                                        totalWallsCount,
                                        ((Element)selectedFrame.FrameHost.ParentHost).Id.IntOrLong(),
                                        ParameterUtilsAc.GetMark(selectedFrame.FrameHost.DirectFrameHost)));
                                    if (frame != null && frame.CommonWallFrameInfo != null)
                                    {
                                        // Finds the frame's main layer in the host's layer
                                        // configuration; a null match leaves this frame unchanged.
                                        var layerConfigVm = hostLayerConfig.FindInConfig(uiDoc.Document, frame.LayerInfo.MainLayer);
                                        if (layerConfigVm != null)
                                        {
                                            // The configuration linked to the layer is the default
                                            // choice. When the layer is marked variable, the
                                            // frame's own InitialConfigurationName is looked up
                                            // instead.
                                            FrameConfigurationInfo config = globalConfig.GetConfiguration(layerConfigVm);
                                            if (layerConfigVm.IsFramingConfigVariable())
                                            {
                                                config = globalConfig.GetConfiguration(frame.CommonWallFrameInfo.InitialConfigurationName);
                                            }

                                            // Falls back to the layer's configuration when the
                                            // initial configuration name does not resolve in the
                                            // repository.
                                            if (config == null)
                                            {
                                                config = globalConfig.GetConfiguration(layerConfigVm);
                                            }

                                            if (config != null)
                                            {
                                                // Validation reads GLOBAL_SETTINGS.GlobalBeamsCache
                                                // and GlobalDetailsStatic, which
                                                // DefaultFrameSettignsApplyer fills before it calls
                                                // this method.
                                                config.IsAllTypesValid(uiDoc.Document, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalDetailsStatic);
                                                
                                                // Defaults are applied before the transaction
                                                // starts; only the FramingUpdater rebuild runs
                                                // inside it.
                                                SetDefaultSettingsToFrame(uiDoc.Document, frame, selectedFrame.FrameHost.ParentHost, config);

                                                // Each frame gets its own transaction. It is
                                                // committed in finally, so it is closed even when
                                                // UpdateFrame throws; the exception then reaches the
                                                // outer catch and the method returns Failed.
                                                GlobalTransaction.StartTransaction();
                                                try
                                                {
                                                    FramingUpdater framingUpdater = new FramingUpdater(selectedFrame.FrameHost, frame);

                                                    framingUpdater.UpdateFrame(frame);
                                                }
                                                finally
                                                {
                                                    GlobalTransaction.CommitTransactionWallPlus();
                                                }
                                            }
                                        }
                                    }

                                    // Cancellation is checked after every frame and again after
                                    // every wall. Returning here still runs the outer finally,
                                    // which hides the dialog.
                                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                                    {
                                        return Autodesk.Revit.UI.Result.Cancelled;
                                    }
                                }
                                // The active view is redrawn once per wall, after all of that
                                // wall's frames have been processed.
                                uiDoc.RefreshActiveView();
                            }
                        }

                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Autodesk.Revit.UI.Result.Cancelled;
                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds every frame of one host but applies default opening settings only to the
        /// opening matching openingUid. A blank id, a null host entry or an empty frame list
        /// returns Succeeded without doing any work.
        /// </summary>
        public static Autodesk.Revit.UI.Result ChangeOpeningToDefault(WallAndFrames selectedFrame, string openingUid, UIDocument uiDoc, Action<FramingHost> wallStructureChanged)
        {
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Succeeded;
            try
            {
                if (!string.IsNullOrWhiteSpace(openingUid) && selectedFrame != null && selectedFrame.Frames != null && selectedFrame.Frames.Count > 0)
                {
                    LanmeNo.ElementUtils.SelectionUtils.ClearSelection(uiDoc);
                    Progress.Show(FramingLocalizationUtils.GetString("messageChangingOpeningConfiguration", ""), true, false);
                    Progress.ShowCancelButton();
                    int wallCounter = 0;
                    var globalConfig = WallPlusConfigRepository.GetConfigurationsRepository();
                    HostObjectAttrbutesAndLayerInfo hostLayerConfig = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(LanmeNo.ElementUtils.HostObjectUtilities.GetHostObjectType(selectedFrame.FrameHost.ParentHost));
                    if (hostLayerConfig != null)
                    {
                        var frames = selectedFrame.Frames;
                        if (frames != null && frames.Count > 0)
                        {
                            // Unlike the wall variant, a frame without a main layer ends the whole
                            // operation: the callback runs and Cancelled is returned.
                            if (frames.Any(x => x.LayerInfo.MainLayer == null))
                            {
                                Progress.Hide(false);
                                wallStructureChanged(selectedFrame.FrameHost);
                                Progress.Show(false, false);
                                return Autodesk.Revit.UI.Result.Cancelled;
                            }
                        }
                        foreach (var frame in frames)
                        {
                            var layerConfigVm = hostLayerConfig.FindInConfig(uiDoc.Document, frame.LayerInfo.MainLayer);
                            if (layerConfigVm != null)
                            {
                                // Only the configuration linked to the layer is used here; there
                                // is no variable-configuration or InitialConfigurationName lookup
                                // as in the wall variant.
                                FrameConfigurationInfo config = globalConfig.GetConfiguration(layerConfigVm);
                                if (config != null)
                                {
                                    config.IsAllTypesValid(uiDoc.Document, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalDetailsStatic);
                                    // The counter advances only for frames that have a
                                    // configuration, measured against a total of all frames. For
                                    // example, 3 frames with one unconfigured show at most 2 of 3.
                                    Progress.SetStatus(string.Format(Localization.GetString("messageUpdatingMultipleOpeningFrames"), ++wallCounter, frames.Count));
                                    if (frame != null && frame.CommonWallFrameInfo != null)
                                    {
                                        GlobalTransaction.StartTransaction();
                                        try
                                        {
                                            // The main layer profile is computed first because
                                            // both the joined-opening recalculation and each
                                            // opening's UpdateInfo take it as input.
                                            HostObjectProfileInLayer mainLayerProfileInfo = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(
                                                 selectedFrame.FrameHost, frame.LayerInfo.MainLayer,
                                                 frame.CommonWallFrameInfo.ToolsSettings
                                                     .FrameLayersByCurrentLayerProfile);

                                            // Joined openings are recalculated and every opening's
                                            // info is refreshed before the target opening is
                                            // searched, so the settings are applied to current
                                            // opening data.
                                            FrameOpeningUtils.RecalculateJoinedOpenings(frame.FrameOpenings, frame,
                                                selectedFrame.FrameHost, mainLayerProfileInfo.ProfilePlane);
                                            foreach (var fo in frame.FrameOpenings)
                                            {
                                                fo.UpdateInfo(selectedFrame.FrameHost.Document, frame, mainLayerProfileInfo);
                                            }

                                          // If no opening is found and null comes back,
                                          // ApplySettingsToOpening does nothing, and the frame is
                                          // still rebuilt.
                                          var opening = frame.SearchOpening(openingUid, selectedFrame.FrameHost);
                                          ApplySettingsToOpening(opening, selectedFrame.FrameHost, frame, config, true);
                                          
                                            FramingUpdater framingUpdater = new FramingUpdater(selectedFrame.FrameHost, frame);

                                            framingUpdater.UpdateFrame(frame);
                                        }
                                        finally
                                        {
                                            GlobalTransaction.CommitTransactionWallPlus();
                                        }

                                        // Cancellation is checked only for frames that carry
                                        // CommonWallFrameInfo.
                                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                                        {
                                            return Autodesk.Revit.UI.Result.Cancelled;
                                        }
                                    }
                                    // The view is refreshed after every frame that had a
                                    // configuration, not once per host.
                                    uiDoc.RefreshActiveView();
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                result = Autodesk.Revit.UI.Result.Failed;
            }
            finally
            {
                if (Progress.IsShown)
                {
                    Progress.Hide(true);
                }
            }

            return result;
        }

        /// <summary>
        /// Frame-wide defaults are set first. The openings, T-joins, side segments, noggings and
        /// bracing are then each re-derived from the same defaultSettings. Failures in the T-join
        /// and side-segment steps are swallowed, while any other exception passes on to the caller.
        /// </summary>
        public static void SetDefaultSettingsToFrame(Document doc, TotalFrame frame,HostObject host, DefaultFrameInfo defaultSettings)
        {
            try
            {
              //Setting defaults
              frame.SetDefault(defaultSettings, false, true, true);
              // Openings take their host from the frame's CommonWallFrameInfo rather than from the
              // host argument, and null entries in the opening list are skipped.
              if (frame.HasFrameOpenings())
              {
                foreach (var frameOpening in frame.FrameOpenings)
                {
                  if (frameOpening != null)
                  {
                    ApplySettingsToOpening(frameOpening, frame.CommonWallFrameInfo.GetFrameHost(doc), frame, defaultSettings, true);
                  }
                }
              }

              // Setting connection configs to tJoins
              try
              {
                // Each T-join picks its connection configuration from the default T-connection
                // settings according to the wall it connects to. A failure in this loop stops the
                // remaining T-joins but not the rest of the method.
                if (frame.TJoinsManger?.TJoins != null)
                {
                  foreach (var tj in frame.TJoinsManger.TJoins)
                  {
                    tj.ConnectionConfig = defaultSettings.DefaultWallFrame.TConnectionConfiguration.PickTConfig(tj.GetConnectorWall(doc));
                  }
                }
              }
              catch { }

              try
              {
                if (frame.SideSegments != null)
                {
                  foreach (var ses in frame.SideSegments)
                  {
                    try
                    {
                      // The end type follows the segment's join type. The connected wall is looked
                      // up with host cast to Wall, which gives null when the host is not a Wall. A
                      // failure here is swallowed for that segment only, so the other segments
                      // still update.
                      ses.EndType = defaultSettings.DefaultWallFrame.GetFrameEndType(ses.JoinType);
                      ses.InitConnectionConfig(defaultSettings.DefaultWallFrame, ses.GetConnectedWall(host as Wall));
                    }
                    catch { }
                  }
                  // Split joins are flipped only after every segment has its new end type and
                  // connection configuration.
                  Framing.FrameEnds.FrameEndsCalculator.FlipFsplitedJoinsIfNeeded(frame, doc);
                }
              }
              catch { }
              //Applying configs to noggings managers
              DataClasses.NoggingsManagerUtils.InitAllNoggingsManagers(null, frame, defaultSettings, doc, true);

              // Init bracing managers for previous configuration
              frame.InitBracingManagerIfEmpty(defaultSettings);
              frame.InitBracingGroupManagerIfEmpty(defaultSettings);
            }
            catch { throw; }
        }

        /// <summary>
        /// Builds the default opening settings for one opening from the layer defaults and applies
        /// them; a null opening does nothing. The configuration variance is always requested for
        /// WallOpeningType.Window, and the opening's width is passed to the default settings
        /// lookup.
        /// </summary>
        public static void ApplySettingsToOpening(FrameOpening fOpening, FramingHost frameHost, TotalFrame frame, DefaultFrameInfo defaultLayerSettings,bool byWallLink=false)
        {
            // Setting values
            if (fOpening != null)
            {
                FrameConfigurationData fConfigVariance = frame.GetFrameConfigurationData(frameHost, WallOpeningType.Window);
                FrameOpeningSettingsApplier.ApplyDefault(fOpening, defaultLayerSettings.GetDefaultOpeningFramingSettings(frame, fConfigVariance, frameHost, fOpening, frameHost.Document, fOpening.OpeningInfo.Width), frameHost.Document, frame);
              // When byWallLink is true and the opening is joined, its JoinedOpening is flagged
              // UpdateOpeningByWallLink; both callers in this class pass true.
              if (fOpening.IsJoinedOpening()&byWallLink)
              {
                fOpening.JoinedOpening.UpdateOpeningByWallLink = true;
              }
            }
        }
    }
}
