/*
 * The check a details command makes before it shows its configuration window: are there framing
 * types in the project to configure details with.
 */
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_SETTINGS
    {
        /// <summary>
        /// Whether the project holds any line-based framing type (GlobalBeamsCache). If not, the user is told
        /// to load a framing family first and false is returned. Where there are types and no details cache
        /// was given, the document's detail types are read into it as well.
        /// </summary>
        public static bool IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(Document doc, ref BeamTypesCahce globalDetails)
        {
            GlobalBeamsCache ??= DefaultSettingsUtilities.InitMaterialClassTypes(doc, true);
            if (GlobalBeamsCache == null || GlobalBeamsCache.TypeUniqueIdToSymbolDataMap.Count == 0)
            {
                MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageNoFramingTypesLoadFamily",
                    "There is no framing type in the project. Load a framing family first."), MessageBoxIcon.Warning);
                return false;
            }

            globalDetails ??= DefaultSettingsUtilities.InitMaterialClassTypes(doc, false);
            return true;
        }
    }
}
