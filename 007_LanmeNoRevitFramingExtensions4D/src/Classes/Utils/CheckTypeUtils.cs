/*
 * Writes a resolved Revit FamilySymbol back onto stored type descriptors so they can be looked up
 * again later. The SetType overloads store either the family and type names or the symbol's
 * UniqueId, depending on GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID. They also record whether the
 * symbol came from the current project, and attach an OriginalTypeInfoNotFoundInCurrentProject the
 * first time a type is missing or taken from elsewhere. SetTypeConnection and the
 * CustomConnectionBase overload pass one symbol to every item of a connection's definition through
 * the SerializedType overload.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class CheckTypeUtils
    {
        /// <summary>
        /// With a null foundFs only the marker is added, and nothing happens at all if
        /// commonTypeInfo is also null.
        /// </summary>
        public static void SetType(SerializedType commonTypeInfo, FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            if (foundFs != null)
            {
                if (!foundInCurrentProject)
                {
                    // The marker is built before the fields below are overwritten, so it is made
                    // from the descriptor's earlier values. Later calls keep the first marker.
                    if (commonTypeInfo.OriginallyNotFoundInProject == null)
                        commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                }

                // Only one form of identification is updated: names when the flag is true,
                // UniqueId otherwise. The other form keeps its previous value.
                if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
                {
                    commonTypeInfo.TypeFamilyName = foundFs.Family.Name;
                    commonTypeInfo.TypeName = foundFs.Name;
                }
                else commonTypeInfo.TypeUID = foundFs.UniqueId;

                // False here means a symbol was found but not in the current project.
                commonTypeInfo.FoundInCurrentProject = foundInCurrentProject;
            }
            else
            {
                if (commonTypeInfo != null)
                {
                    if (commonTypeInfo.OriginallyNotFoundInProject == null)
                        commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                }
            }
        }
        /// <summary>
        /// Same steps as the SerializedType overload, but the flag is stored in
        /// IsTypeFoundInCurrentProject.
        /// </summary>
        public static void SetType(CommonTypeInfoBase commonTypeInfo, FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            if (foundFs != null)
            {
                if (!foundInCurrentProject)
                {
                    if (commonTypeInfo.OriginallyNotFoundInProject == null)
                        commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                }

                if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
                {
                    commonTypeInfo.TypeFamilyName = foundFs.Family.Name;
                    commonTypeInfo.TypeName = foundFs.Name;
                }
                else commonTypeInfo.TypeUID = foundFs.UniqueId;

                commonTypeInfo.IsTypeFoundInCurrentProject = foundInCurrentProject;
            }
            else
            {
                if (commonTypeInfo != null)
                {
                    if (commonTypeInfo.OriginallyNotFoundInProject == null)
                        commonTypeInfo.OriginallyNotFoundInProject = new OriginalTypeInfoNotFoundInCurrentProject(commonTypeInfo);
                }
            }
        }

        public static void SetTypeConnection(RotatableConnectionBase commonTypeInfo, FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            // A null symbol skips the connection entirely and adds no marker, unlike SetType.
            if (foundFs != null)
                SetType(commonTypeInfo.CustomConnection, foundFs, foundInCurrentProject);
        }
        public static void SetType(CustomConnectionBase customConnection, FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            try
            {
                // Every item receives the same symbol. If a TypeDefinition is not a
                // SerializedType, the cast throws and the inner catch skips that item so the rest
                // still run; the outer catch covers a failure reaching Definition.Items.
                foreach (CustomJoinItemWithType item in customConnection.Definition.Items)
                {
                    try
                    {
                        CheckTypeUtils
                            .SetType(
                                (SerializedType)item.TypeDefinition,
                                foundFs,
                                foundInCurrentProject);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
    }
}
