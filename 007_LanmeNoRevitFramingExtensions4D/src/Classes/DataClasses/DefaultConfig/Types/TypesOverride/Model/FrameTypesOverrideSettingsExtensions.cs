/*
 * Checks and refreshes the type and level references in a framing type-override configuration
 * against the current Revit document. IsAllTypesValid walks the overrides grouped by stud type. It
 * resolves each serialized type against the global beams cache and each optional From/To level
 * precondition against the document. Every failure clears the result and logs a missing-item
 * message tagged with the configuration GUID and a form location name. RefreshTypesBeforeSave
 * updates the stored types and level names, and exceptions are swallowed throughout.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Persistance;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model {
  public static class FrameTypesOverrideSettingsExtensions {
    public static bool IsAllTypesValid(this FrameTypesOverrideSettings configuration, Document doc) {
      // Starts true, so a configuration with no overrides counts as valid.
      bool resalt = true;
      try {
        TypesChecker checker = new TypesChecker(new TypesFilter());
        StructuralMaterialType materialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();

        foreach(FrameElementTypeOverrides<PersistableElement> byStudType in configuration.GetAllOverridesByStudType()) {
          foreach(TypeAndPrecondition<PersistableElement> typeAndPrecondition in byStudType.Overrides) {
            // A failed lookup does not stop the loop, so every missing type in the configuration
            // is logged in one pass.
            if(!checker.FindAndUpdateType<SerializedTypeByDepth>(typeAndPrecondition.Type, GLOBAL_SETTINGS.GlobalBeamsCache, materialType)) {
              resalt = false;
              Log(typeAndPrecondition.Type, configuration.GUID, StudTypeUtilities.GetEnumName(byStudType.FrameElementType, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood, StructuralMaterialType.Wood, ""));
            }
            // A null Preconditions or a null From skips the level check entirely, so an absent
            // bound never makes the result false.
            if(typeAndPrecondition.Preconditions?.From != null) {
              if(!typeAndPrecondition.Preconditions.From.FindAndUpdateType(doc)) {
                resalt = false;
                LogLevel(typeAndPrecondition.Preconditions.From, configuration.GUID, StudTypeUtilities.GetEnumName(byStudType.FrameElementType, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood, StructuralMaterialType.Wood, ""));
              }
            }
            if(typeAndPrecondition.Preconditions?.To != null) {
              if(!typeAndPrecondition.Preconditions.To.FindAndUpdateType(doc)) {
                resalt = false;
                LogLevel(typeAndPrecondition.Preconditions.To, configuration.GUID, StudTypeUtilities.GetEnumName(byStudType.FrameElementType, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.Wood, StructuralMaterialType.Wood, ""));
              }
            }
          }
        }
      } catch {
      }
      // If anything throws mid-loop, the empty catch ends checking early: the result holds only
      // the failures found so far, and is true if none were found yet.
      return resalt;
    }
    /// <summary>
    /// Builds a message quoting family and type name; a null type is silently skipped.
    /// </summary>
    static void Log(SerializedTypeByDepth commonTypeInfo, string configurationGuid, string locationOnForm) {
      try {
        if(commonTypeInfo != null) {
          string message = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName + "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
          FramingMissingTypesErrorLoger.Log(commonTypeInfo, configurationGuid, message, "", locationOnForm);
        }
      } catch {
      }
    }
    static void LogLevel(PersistableElement level, string configurationGuid, string locationOnForm) {
      try {
        // Special level types are not reported, even though the caller has already marked the
        // result false.
        if(!LevelTypeUtils.IsSpecialLevelType(level)) {
          string message = Localization.GetString("globalCaptionLevel") + " '" + level.Name + "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
          FramingMissingTypesErrorLoger.Log(null, configurationGuid, message, "", locationOnForm);
        }
      } catch {
      }
    }
    /// <summary>
    /// A throw while updating types also prevents the level names from being refreshed, since both
    /// share one try block.
    /// </summary>
    public static void RefreshTypesBeforeSave(this FrameTypesOverrideSettings configuration, Document doc) {
      try {
        configuration.GetAllTypes().ForEachExt((t) => {
          t.UpdateTypeInfo(doc, false, true);
        });
        configuration.GetAllLevels().ForEachExt((l) => {
          l.RefreshName(doc);
        });
      } catch {
      }
    }
  }
}
