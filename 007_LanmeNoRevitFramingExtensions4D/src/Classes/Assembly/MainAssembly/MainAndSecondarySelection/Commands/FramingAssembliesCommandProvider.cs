/*
 * Builds command entries for a command menu. Instance commands are registered through the base
 * class's AddCommand. A static helper builds the isolate and unhide entries bound to an
 * IdenticalFrameHostIsolateCommands instance, and callers use it separately from the instance.
 */
using LanmeNo.CommonControls.Models.Commands;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands
{
    public class FramingAssembliesCommandProvider : ActionCommandProvider
    {
        public FramingAssembliesCommandProvider()
        {
            InitCommands();
        }

        private void InitCommands()
        {
        }

        /// <summary>
        /// Adapts an application-level tool to the command callback shape by passing the callback
        /// argument's Application to the tool.
        /// </summary>
        public void AddToolCommandAction(
            Func<UIApplication, Result> toolCommandItem,
            string name,
            string displayName,
            string tooltip)
        {
            AddCommand(
                name,
                displayName,
                tooltip,
                x =>
                {
                    toolCommandItem.Invoke(x.Application);
                });
        }

        /// <summary>
        /// Returns an empty list for a null controller, so callers can use the result without a
        /// check. Otherwise it returns exactly two entries, isolate then unhide, whose captions and
        /// tooltips are looked up by localization keys.
        /// </summary>
        public static List<ActionCommandItem> SetIsolateController(IdenticalFrameHostIsolateCommands isolateController)
        {
            var actionCommandItems = new List<ActionCommandItem>();
            if (isolateController != null)
            {
                actionCommandItems.Add(new ActionCommandItem()
                {
                    Name = "cIsolateSelectedAssemblies",
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionIsolateWallFrames", ""),
                    CommandActionCallback = isolateController.Isolate,
                    Tooltip = FramingLocalizationUtils.GetString("globalCaptionIsolateWallFramesTooltip", "")
                });
                actionCommandItems.Add(new ActionCommandItem()
                {
                    Name = "cUnhideAssemblies",
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionUnhideWallFrames", ""),
                    CommandActionCallback = isolateController.Unhide,
                    Tooltip = FramingLocalizationUtils.GetString("globalCaptionUnhideWallFramesTooltip", "")
                });
            }

            return actionCommandItems;
        }
    }
}
