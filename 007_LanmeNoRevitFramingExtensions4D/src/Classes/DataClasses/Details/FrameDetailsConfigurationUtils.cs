/*
 * Checks whether the component types named in a frame-detail configuration exist in the current
 * project, and builds such a configuration from an already framed wall. IsAllTypesValid first
 * clears earlier missing-type log entries for the configuration's GUID. It then resolves each
 * detail setting against the beam type cache for wood, steel and undefined materials, and logs
 * each plate, stud or hole setting that is still unresolved.
 * GetDetailsConfigurationFromFrameConfiguration reads the frame's stored identity and its
 * managers' current settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class FrameDetailsConfigurationUtils
    {
        public static bool IsAllTypesValid(FrameDetailsConfiguration configuration, BeamTypesCahce beamCache)
        {
            try
            {
                // Clearing by GUID first keeps a repeated check from leaving stale or duplicate
                // entries for the same configuration in the shared log.
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == configuration.GUID);       
            }
            catch { }

            // All three material passes run on the same settings before any result is read.
            FindAndSetType(configuration, beamCache, Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood);
            FindAndSetType(configuration, beamCache, Autodesk.Revit.DB.Structure.StructuralMaterialType.Steel);
            FindAndSetType(configuration, beamCache, Autodesk.Revit.DB.Structure.StructuralMaterialType.Undefined);

            var all = new List<CommonTypeInfoBase>()
            {
                    configuration.DetailsOnPlates,
                    configuration.DetailsOnStud,
                    configuration.HolesOnPlates
            };

            // AdditionalDetails is resolved above but is not part of this list, so it is never
            // logged and does not affect the returned value.
            foreach (var f in all)
            {
                if (!f.IsTypeFoundInCurrentProject)
                {
                    Log(f, configuration.GUID);
                }
            }

            // True only when the plate, stud and hole settings were all found; a single missing
            // type gives false, after every missing one has been logged.
            return all.All(x => x.IsTypeFoundInCurrentProject);
        }

        private static void FindAndSetType(FrameDetailsConfiguration configuration, BeamTypesCahce beamCache, Autodesk.Revit.DB.Structure.StructuralMaterialType materialType)
        {
            if (configuration != null)
            {
                var typesChecker = new TypesChecker(DefaultFrameInfoWPF.GetEmptyTypesFilter());
                typesChecker.FindAndSetType(configuration.DetailsOnPlates, beamCache, materialType);
                typesChecker.FindAndSetType(configuration.DetailsOnStud, beamCache, materialType);
                typesChecker.FindAndSetType(configuration.HolesOnPlates, beamCache, materialType);
                configuration.AdditionalDetails?.AdditionalTabs?.ForEach(t => typesChecker.FindAndSetType(t.TypeInfo, beamCache, materialType));
            }
        }

        private static void Log(CommonTypeInfoBase commonTypeInfo, string configurationGuid)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    // The message is the quoted family and type name followed by the localized
                    // not-found text, with an English fallback.
                    var message = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName + "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");

                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, configurationGuid, message);
                }
            }
            catch
            {
            }
        }

        internal static FrameDetailsConfiguration GetDetailsConfigurationFromFrameConfiguration(TotalFrame frame)
        {
            var result = new FrameDetailsConfiguration();

            // A frame that already records a details configuration keeps its name, GUID and update
            // flag. Otherwise the initial frame configuration name is used with a new GUID, so
            // each such call produces a different GUID.
            if (!string.IsNullOrWhiteSpace(frame.FrameDetailsId.ConfigurationName))
            {
                result.ConfigurationName = frame.FrameDetailsId.ConfigurationName;
                result.GUID = frame.FrameDetailsId.GUID;
                result.UpdateDetailsWithFrameUpdate = frame.FrameDetailsId.UpdateDetailsWithFrameUpdate;
            }
            else
            {
                result.ConfigurationName = frame.CommonWallFrameInfo.InitialConfigurationName;
                result.GUID = Guid.NewGuid().ToString();
            }

            result.DetailsOnPlates = frame.DetailsOnHorizontalManager.VertHoleSettings;
            result.DetailsOnStud = frame.DetailsOnStudsJoistsManager.VertHoleSettings;
            result.HolesOnPlates = frame.VerticalHoleManager.VertHoleSettings;

            try
            {
                result.AdditionalDetails = frame.AdditionalDetailsManager.Settings;
            }
            catch
            { }

            return result;
        }
    }
}
