/*
 * Maps fixed status keys, such as ProgressExport or AnalyzingLayers, to localization codes chosen
 * for the kind of host being exported, and returns them as localized text.
 * FillProgressStatusMessages must run first, because it rebuilds the shared static map that the
 * getters read. The wall codes are the defaults, and each host-type branch overrides only some of
 * them. Both getters pass the code to Localization.GetString and return an empty string for an
 * unknown key.
 */
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Ac.Mui;

namespace LanmeNo.CncWood.Service.ProgressMessages
{
    public  class ProgressMessagesService
    {
        /// <summary>
        /// The map is static and public, so one mapping is shared by all callers and replaced whole
        /// on each fill. It starts empty, so every lookup returns empty text until it is filled.
        /// </summary>
        public static Dictionary<string, string> messagesMlCodes = new Dictionary<string, string>();
        /// <summary>
        /// A key that is not in the map gives an empty string. A known key with an empty code is
        /// still passed to Localization.GetString.
        /// </summary>
        public static string GetMessage(string statusKey)
        {
            if(messagesMlCodes!=null && messagesMlCodes.ContainsKey(statusKey))
                return Localization.GetString(messagesMlCodes[statusKey]);
            return "";
        }
        /// <summary>
        /// Unlike GetMessage, this also returns empty text when the code or its localized text is
        /// blank. It returns empty text as well when formatting throws, for example when the text
        /// has more placeholders than there are parameters, or when parameters is null.
        /// </summary>
        public static string GetFormatMessageMessage(string statusKey,List<object> parameters)
        {
            try
            {
                if (messagesMlCodes != null && messagesMlCodes.ContainsKey(statusKey) && !string.IsNullOrWhiteSpace(messagesMlCodes[statusKey]))
                {
                    var str = Localization.GetString(messagesMlCodes[statusKey]);
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        // Placeholders are filled by position. With the text "Beam {0} of {1}" and
                        // parameters [3, 10], the result is "Beam 3 of 10".
                        return string.Format(str, parameters.ToArray());
                    }
                }
                else
                {
                    return "";
                }
            }
            catch
            {
            }
            return "";
        }
        public static void FillProgressStatusMessages(HostType hostType)
        {


            // A fresh map on every call means that filling again for another host type does not
            // hit duplicate keys in Add.
            messagesMlCodes = new Dictionary<string, string>();

            // Host types that no branch below matches keep all of these wall codes.
            string progressExport = "cExportWallBeams";
            string allFramesExtraction = "messageExtractingAllWalls";
            string collecting = "messagGatheringWallToCNCMultipleFrames";
            string exporting = "messagExportingWallToCNCMultipleFrames";
            string mainFrameExtraction = "messagExtractingMainFrameFromWall";
            string analyzingLayers = "messagAnalyzingWallLayerToCNC";

            string selectMultiframe = "messagePleaseSelectFramedWallAndPressExsForExport";
            string analyzing = "messagAnalyzingWallToCNCMultipleFrames";

            // FloorRaft shares every code with Floor.
            if (hostType == HostType.Floor|| hostType == HostType.FloorRaft)
            {
                progressExport = "cExportFloorBeams";
                allFramesExtraction = "messageExtractingAllFloors";
                collecting = "messagGatheringFloorToCNCMultipleFrames";
                exporting = "messagExportingFloorToCNCMultipleFrames";
                mainFrameExtraction = "messagExtractingMainFrameFromFloor";
                analyzingLayers = "messagAnalyzingFloorLayerToCNC";
                analyzing = "messagAnalyzingFloorToCNCMultipleFrames";
                selectMultiframe = "messagePleaseSelectFramedFloorAndPressExsForExport";
            }
            else if (hostType == HostType.Roof|| hostType == HostType.RoofRaft)
            {
                progressExport = "cExportRoofBeams";
                allFramesExtraction = "messageExtractingAllRoofs";
                collecting = "messagGatheringRoofToCNCMultipleFrames";
                exporting = "messagExportingRoofToCNCMultipleFrames";
                mainFrameExtraction = "messagExtractingMainFrameFromRoof";
                analyzingLayers = "messagAnalyzingRoofLayerToCNC";
                analyzing = "messagAnalyzingRoofToCNCMultipleFrames";
                selectMultiframe = "messagePleaseSelectFramedRoofAndPressExsForExport";
            }
            else if (hostType == HostType.Truss)
            {
                // Truss keeps the wall codes for AnalyzingLayers and SelectMultiFrame.
                progressExport = "cExportTrussBeams";
                allFramesExtraction = "messageExtractingAllTrusses";
                collecting = "messagGatheringTrussToCNCMultipleFrames";
                exporting = "messagExportingTrussToCNCMultipleFrames";
                mainFrameExtraction = "messagExtractingMainFrameFromTruss";
                analyzing = "messagAnalyzingTrussToCNCMultipleFrames";
            }
            else if (hostType == HostType.Rafter)
            {
                // Rafter also keeps the wall codes for AllFramesExtraction, AnalyzingLayers and
                // SelectMultiFrame.
                progressExport = "cExportRafterBeams";

                collecting = "messagGatheringRafterToCNCMultipleFrames";
                exporting = "messagExportingRafterToCNCMultipleFrames";
                mainFrameExtraction = "messagExtractingMainFrameFromRafter";
                analyzing = "messagAnalyzingRafterToCNCMultipleFrames";
            }
            else if (hostType == HostType.ScheduleBeams)
            {
                progressExport = "cExportScheduleBeams";

                // Schedule hosts reuse the exporting code for collecting as well.
                collecting = "messagExportingScheduleViewToCNCMultipleFrames";
                exporting = "messagExportingScheduleViewToCNCMultipleFrames";

                analyzing = "messagAnalyzingScheduleViewToCNCMultipleFrames";
                // An empty code makes GetFormatMessageMessage return empty text, while GetMessage
                // still passes the empty code to Localization.GetString.
                analyzingLayers = "";
            }
            else if (hostType == HostType.ScheduleCLT)
            {
                progressExport = "cExportSchedulePanels";

                collecting = "messagExportingScheduleViewPanelsToCNCMultipleFrames";
                exporting = "messagExportingScheduleViewPanelsToCNCMultipleFrames";

                analyzing = "messagAnalyzingScheduleViewPanelsToCNCMultipleFrames";
                analyzingLayers = "";
            }
            else if (hostType == HostType.SelectedBeam)
            {
                // Selected beams and selected parts clear AnalyzingFrame and report progress
                // through AnalyzingLayers instead.
                analyzing = "";
                analyzingLayers = "messagAnalyzingSelectedBeams";
            }
            else if (hostType == HostType.SelectedCLT)
            {
                analyzing = "";
                analyzingLayers = "messagAnalyzingSelectedParts";
                selectMultiframe = "messagePleaseSelectFramedCLTPanelAndPressExsForExport";
            }
            else if (hostType == HostType.BeamSystemBeam || hostType == HostType.BeamSystemJoist || hostType == HostType.BeamSystemTruss)
            {
                // Beam systems use host-neutral codes here but keep the wall codes for
                // ProgressExport, AllFramesExtraction and SelectMultiFrame.
                collecting = "messagGatheringToCNCMultipleFrames";
                analyzing = "messagAnalyzingToCNCMultipleFrames";
                exporting = "messagExportingToCNCMultipleFrames";
                mainFrameExtraction = "messagExtractingMainFrame";
                analyzingLayers = "messagAnalyzingLayerToCNC";
            }
            // Every key is added on every fill, so each key listed here can be looked up
            // afterwards. ExportingDataNoHost and the two member keys use the same codes for every
            // host type.
            messagesMlCodes.Add("ProgressExport", progressExport);
            messagesMlCodes.Add("AllFramesExtraction", allFramesExtraction);
            messagesMlCodes.Add("CollectingData", collecting);
             messagesMlCodes.Add("ExportingData", exporting);
            messagesMlCodes.Add("ExportingDataNoHost", "messageExportingSelectedBeams");
            
             messagesMlCodes.Add("MainFrameExtraction", mainFrameExtraction);
            messagesMlCodes.Add("AnalyzingFrame", analyzing);
            messagesMlCodes.Add("AnalyzingLayers", analyzingLayers);
              messagesMlCodes.Add("AnalyzingFrameBeamMembers", "messageCollectingDataForBeamWithId");
            messagesMlCodes.Add("AnalyzingFrameDetailMembers", "messageCollectingDataForDetailWithId");
            messagesMlCodes.Add("SelectMultiFrame", selectMultiframe);
        }
    }
}
