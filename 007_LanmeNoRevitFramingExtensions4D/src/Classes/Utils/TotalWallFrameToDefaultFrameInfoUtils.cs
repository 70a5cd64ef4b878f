/*
 * Turns a live wall frame into a savable frame configuration and stores it in the configuration
 * repository under a name the user chooses. SaveAsXml passes on only a selection with exactly one
 * wall holding exactly one frame, and calls Convert. Convert calls ConvertToXml, which builds a
 * FrameConfigurationInfo from the frame's stored defaults, its nogging and bracing managers, its
 * current offsets and stud layout, and its end connection settings. Convert then asks for a name,
 * checks the repository folder, copies the source configuration's folder under the new name and
 * persists the object with a fresh GUID. Convert and SaveAsXml catch their own exceptions, so a
 * failure ends in a message box or is silently dropped.
 */
using Ac.Mui;
using LanmeNo.CommonControls.UI.GetValueViews;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class TotalWallFrameToDefaultFrameInfoUtils
    {
        /// <summary>
        /// Builds the configuration object with no UI or file access, and Convert calls it first.
        /// Where a live manager and a stored default both exist, the live manager's settings win.
        /// Values are assigned from the frame and are not cloned by this method.
        /// </summary>
        public static FrameConfigurationInfo ConvertToXml(TotalFrame frame)
        {
            var xml = new FrameConfigurationInfo
            {
                DefaultCommonFramingSettings = frame.DefaultFrameInfo.DefaultCommonFramingSettings
            };
            xml.DefaultCommonFramingSettings.TurnOffUseCommonType();

            #region NoggingsConfiguration

            // Each nogging group is saved as the settings of its managers, one entry per manager
            // in manager order. An empty manager list gives an empty list.
            xml.CutOpeningsConfiguration.Noggings = frame.CutOpeningNoggingManagers.Managers
                .Select(x => x.Settings).ToList();

            xml.NoggingsConfiguration.Noggings = frame.NoggingManagers.Managers
                .Select(x => x.Settings).ToList();

            xml.VerticalNoggingsConfiguration.Noggings = frame.VerticalNoggingManagers.Managers
                .Select(x => x.Settings).ToList();

            // The free vertical nogging has a single manager. Its settings are wrapped in a
            // one-item list so they fit the same Noggings shape.
            xml.VerticalFreeNoggingsConfiguration.Noggings = new List<NoggingSettings> { frame.VerticalFreeNoggingManager.Settings };

            #endregion

            // Each bracing value comes from the live manager and falls back to the stored default
            // when the manager is null or has no settings. The null-conditional makes a missing
            // manager take the fallback instead of throwing.
            if (frame.BracingManager?.BracingSettings != null)
            {
                xml.DefaultBracingInfo = frame.BracingManager.BracingSettings;
            }
            else
            {
                xml.DefaultBracingInfo = frame.DefaultFrameInfo.DefaultBracingInfo;
            }

            if (frame.BracingManager?.CornerBracingSettings != null)
            {
                xml.DefaultCornerBracingInfo = frame.BracingManager.CornerBracingSettings;
            }
            else
            {
                xml.DefaultCornerBracingInfo = frame.DefaultFrameInfo.DefaultCornerBracingInfo;
            }

            if (frame.BracingGroupManager?.Settings != null)
            {
                xml.DefaultBracingGroupSettings = frame.BracingGroupManager.Settings;
            }
            else
            {
                xml.DefaultBracingGroupSettings = frame.DefaultFrameInfo.DefaultBracingGroupSettings;
            }

            xml.DefaultWallCommonInfo = frame.DefaultFrameInfo.DefaultWallCommonInfo;
            xml.RidgeSettings = frame.DefaultFrameInfo.RidgeSettings;

            #region Offsets

            // Offsets are read from the frame's current state, not from DefaultFrameInfo. The side
            // and sloped offsets come through the frame's getters, and the plain offsets and the
            // four not-on-frame-plane flags come from CommonWallFrameInfo.
            xml.DefaultWallOffsetsInfo.Offsets.LeftOffset = frame.GetSideOffset(FrameSide.Left);
            xml.DefaultWallOffsetsInfo.Offsets.RightOffset = frame.GetSideOffset(FrameSide.Right);

            xml.DefaultWallOffsetsInfo.Offsets.BottomOffset = frame.CommonWallFrameInfo.BottomOffset;
            xml.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffset = frame.GetBottomSlopedOffset();

            xml.DefaultWallOffsetsInfo.Offsets.TopOffset = frame.CommonWallFrameInfo.TopOffset;
            xml.DefaultWallOffsetsInfo.Offsets.TopSlopedOffset = frame.GetTopSlopedOffset();

            xml.DefaultWallOffsetsInfo.Offsets.BottomOffsetIsNotOnFramePlane = frame.CommonWallFrameInfo.BottomOffsetIsNotOnFramePlane;
            xml.DefaultWallOffsetsInfo.Offsets.TopOffsetIsNotOnFramePlane = frame.CommonWallFrameInfo.TopOffsetIsNotOnFramePlane;
            xml.DefaultWallOffsetsInfo.Offsets.BottomSlopedOffsetIsNotOnFramePlane = frame.CommonWallFrameInfo.BottomSlopedOffsetIsNotOnFramePlane;
            xml.DefaultWallOffsetsInfo.Offsets.TopSlopedOffsetIsNotOnFramePlane = frame.CommonWallFrameInfo.TopSlopedOffsetIsNotOnFramePlane;

            #endregion

            // The stud info starts from the stored defaults. DGL1, DGR1, the same-start-end flag,
            // the spacing type and the spacing are then overwritten with the values the frame
            // currently uses.
            xml.DefaultVerticalStudsInfo = frame.DefaultFrameInfo.DefaultVerticalStudsInfo;
            xml.DefaultVerticalStudsInfo.DGL1 = frame.CommonWallFrameInfo.DGL1;
            xml.DefaultVerticalStudsInfo.DGR1 = frame.CommonWallFrameInfo.DGR1;
            xml.DefaultVerticalStudsInfo.SameStartEndOffset = frame.CommonWallFrameInfo.SameStartEndOffset;
            xml.DefaultVerticalStudsInfo.StudSpacingType = frame.CommonWallFrameInfo.StudSpacingType;
            xml.DefaultVerticalStudsInfo.Spacing = frame.CommonWallFrameInfo.Spacing;

            xml.BottomPlateSettings = frame.DefaultFrameInfo.BottomPlateSettings;
            xml.SlopedBottomPlateSettings = frame.DefaultFrameInfo.SlopedBottomPlateSettings;
            xml.SlopedTopPlateSettings = frame.DefaultFrameInfo.SlopedTopPlateSettings;

            xml.SlopedAndNonSlopedBottomPlateAreSymmetrical = frame.DefaultFrameInfo.SlopedAndNonSlopedBottomPlateAreSymmetrical;

            xml.BottomPadSettings = frame.DefaultFrameInfo.BottomPadSettings;
            xml.SlopedBottomPadSettings = frame.DefaultFrameInfo.SlopedBottomPadSettings;

            xml.TopCoverSettings = frame.DefaultFrameInfo.TopCoverSettings;

            xml.TopPlateSettings = frame.DefaultFrameInfo.TopPlateSettings;
            xml.SlopedTopPlateSettings = frame.DefaultFrameInfo.SlopedTopPlateSettings;

            xml.SlopedAndNonSlopedTopPlateAreSymmetrical = frame.DefaultFrameInfo.SlopedAndNonSlopedTopPlateAreSymmetrical;

            xml.DefaultWallFrame = frame.DefaultFrameInfo.DefaultWallFrame;

            xml.WindowOpeningsRanges = frame.DefaultFrameInfo.WindowOpeningsRanges;
            xml.DoorOpeningsRanges = frame.DefaultFrameInfo.DoorOpeningsRanges;
            xml.SystemOpeningsRanges = frame.DefaultFrameInfo.SystemOpeningsRanges;
            xml.WindowWindowJoinRanges = frame.DefaultFrameInfo.WindowWindowJoinRanges;
            xml.DoorWindowJoinRanges = frame.DefaultFrameInfo.DoorWindowJoinRanges;

            // This is the name of the configuration the frame was created from. Convert uses it to
            // prefill the name prompt and to find the folder it copies.
            xml.ConfigurationName = frame.CommonWallFrameInfo.InitialConfigurationName;

            // A failure while reading the end segments or copying their settings is swallowed. The
            // configuration is still returned, with whatever end settings were filled in before
            // the failure.
            try
            {
                // Each end's live connection settings are copied into the connection config that
                // the default wall frame holds for that end's join type. That config's join type
                // is then set from the segment's end type.
                var leftConf = frame.GetLeftEndFrameSegment().ConnectionConfig;
                var rightConf = frame.GetRightEndFrameSegment().ConnectionConfig;

                var toFillLeftConnectionConfig = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(xml.DefaultWallFrame, 
                    frame.GetLeftEndFrameSegment().JoinType, null);

                var toFillRightConnectionConfig = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(xml.DefaultWallFrame,
                    frame.GetRightEndFrameSegment().JoinType, null);
                

                toFillLeftConnectionConfig.CopySettings(leftConf);
                toFillRightConnectionConfig.CopySettings(rightConf);
                
                toFillLeftConnectionConfig.ConnectionJoinType = frame.GetLeftEndFrameSegment().EndType;
                toFillRightConnectionConfig.ConnectionJoinType = frame.GetRightEndFrameSegment().EndType;

            }
            catch
            {
                // ignored
            }

            return xml;
        }
        /// <summary>
        /// Saves the frame as a new named configuration and returns it. Returns null when the
        /// dialog is not confirmed, the name is invalid, the user declines to overwrite, the source
        /// configuration is gone, or an exception occurs, which is reported in a message box.
        /// </summary>
        public static FrameConfigurationInfo Convert(TotalFrame frame)
        {
            try
            {
                var xml = ConvertToXml(frame);

                if (xml != null)
                {
                    // The name prompt is prefilled with the frame's original configuration name.
                    var enterValue = new GetValue(false)
                    {
                        Title = Localization.GetString("globalCaptionSave")

                    };
                    enterValue.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                    enterValue.tbValue.Text = xml.ConfigurationName;

                    enterValue.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    enterValue.tbValue.Text = xml.ConfigurationName;
                    var dialogResult = enterValue.ShowDialog();

                    // ShowDialog returns a nullable bool. Both null and false mean the dialog was
                    // not confirmed, and the code falls through to return null.
                    if (dialogResult != null)
                    {
                        if ((bool)dialogResult)
                        {
                            var fileName = enterValue.tbValue.Text;

                            // The typed name is used as-is for both the XML file and the folder,
                            // so it must pass the file-name check. On failure, null is returned
                            // with no message from this method.
                            if (FileNameUtils.IsFileNameValid(fileName, true))
                            {
                                var repositoryPath = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);

                                // Two names are checked here. The typed name is checked for an
                                // existing saved file, and the original configuration name must
                                // have both its folder and its XML file present to serve as the
                                // copy source.
                                var savedFileExists = File
                                    .Exists(Path.Combine(repositoryPath, fileName + ".xml"));

                                var copyFromDirectoryExists = Directory
                                                                  .Exists(Path.Combine(repositoryPath, xml.ConfigurationName)) &&
                                                              File.Exists(Path.Combine(repositoryPath, xml.ConfigurationName + ".xml"));

                                // Overwriting needs an explicit Yes. Any other answer cancels
                                // before anything is written.
                                if (savedFileExists && MessageBoxUtilities.ShowMessageYesNo("Configuration with such name already exists. Do You want to overwrite it?")
                                        != System.Windows.Forms.DialogResult.Yes)
                                {
                                    return null;
                                }

                                // This check runs after the overwrite prompt, so a user who agreed
                                // to overwrite can still get this warning and have nothing saved.
                                if (!copyFromDirectoryExists)
                                {
                                    MessageBoxUtilities.ShowMessage1("Failed to save configuration, because original configuration used to create this frame no longer exists.",
                                        System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                                    return null;
                                }

                                // The original configuration's folder and its subfolders are
                                // copied to a folder named after the new name, with an XML file
                                // pattern. This happens before Persist runs, so the new folder
                                // already holds the copied files.
                                InputOutputUtilities.CopyDirectoryAndSubDirectories(Path.Combine(repositoryPath, xml.ConfigurationName),
                                    Path.Combine(repositoryPath, fileName), true, "*.xml");

                                // Every save gets a new GUID, including one that overwrites an
                                // existing name.
                                xml.GUID = Guid.NewGuid().ToString();
                                // Persisted under the typed name. ConfigurationName still holds
                                // the original name at this point.
                                WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Persist(xml, null, fileName);

                                return xml;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1("Failed to save configuration. " + ex.Message,
                    System.Windows.Forms.MessageBoxIcon.Warning, true, false);
            }

            return null;
        }
        /// <summary>
        /// Entry point for a selection; it saves only when the list holds exactly one wall entry
        /// with exactly one frame. More than one wall, or more than one frame on the single wall,
        /// shows the single-frame warning, while an empty list or a wall with no frames does
        /// nothing. Convert's result is discarded, and any exception, including one from a null
        /// list, is swallowed.
        /// </summary>
        public static void SaveAsXml(List<WallAndFrames> selectedFrames)
        {
            try
            {
                if (selectedFrames.Count == 1)
                {
                    if (selectedFrames[0].Frames.Count == 1)
                    {
                        Convert(selectedFrames[0].Frames[0]);
                    }
                    else if (selectedFrames[0].Frames.Count > 1)
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleFrame"),
                            System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                    }
                }
                else if (selectedFrames.Count > 1)
                {
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("messageSelectSingleFrame"),
                        System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
