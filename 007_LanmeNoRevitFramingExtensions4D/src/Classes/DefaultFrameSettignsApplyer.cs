/*
 * Resets the framing of the walls picked in the current selection to their default configuration.
 * It gathers the walls with their frames, refreshes the two shared type caches that configuration
 * validation reads, and passes the list on to FrameDefaultUtilities.ChangeWallFramingToDefault.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Actions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using static LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util.DefaultSettingsUtilities;
using static Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes.HostObjectAttrbutesAndLayerInfo;

namespace LanmeNo.Revit.FramingExtensions4D.Classes
{
    public class DefaultFrameSettignsApplyer
    {
        private UIDocument _uiDoc = null;

        public DefaultFrameSettignsApplyer(UIDocument uiDoc)
        {
            this._uiDoc = uiDoc;
        }

        public Autodesk.Revit.UI.Result ChangeWallFramingToDefault()
        {
            // When nothing is picked, the list is empty and the caches stay as they were, so the
            // delegated call returns Succeeded without doing any work.
            List<WallAndFrames> selectedWalls = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_uiDoc.Document, _uiDoc, "", false, false, false, false, false, true, null);
            if (selectedWalls.Any())
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = InitMaterialClassTypes(_uiDoc.Document, true);
                GLOBAL_SETTINGS.GlobalDetailsStatic = InitMaterialClassTypes(_uiDoc.Document, false);
            }

            // FrameHostStructureChanged is the callback run for any wall that has a frame with no
            // main layer.
            return FrameDefaultUtilities.ChangeWallFramingToDefault(selectedWalls, _uiDoc, FrameActionUtils.FrameHostStructureChanged);
        }
    }
}
