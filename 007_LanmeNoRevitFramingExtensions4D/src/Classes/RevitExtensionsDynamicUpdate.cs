/*
 * Turns off a document-level dynamic-update setting kept in extensible storage on the project
 * information element. The schema is found by its GUID, and only an existing, valid entity is
 * changed. Nothing is created when the schema or the entity is absent.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes
{
    public class RevitExtensionsDynamicUpdate
    {
        /// <summary>
        /// The identifier and field names must match a schema already registered in the session;
        /// Schema.Lookup returns null for an unknown GUID.
        /// </summary>
        public static string ExtensionsDynamicUpdateSchemaGUID = "a374c6a6-0384-41a3-b052-7947262d222f";
        public static string FieldEnableDynamicUpdate = "EnableDynamicUpdate";
        public static string FieldEnableDynamicUpdateExtensions = "DynamicUpdateExtensions";

        public static void TurnOffRevitExtensionsDynamicUpdate(Document doc)
        {
            try
            {
                Schema schema = GetRevitExtensionsDynamicUpdateSchema();
                if (schema!=null&& doc!=null&& doc.ProjectInformation !=null)
                {
                    Entity entity = doc.ProjectInformation.GetEntity(schema);
                    if (entity!=null && entity.IsValid())
                    {
                        // Both fields are overwritten: the main flag becomes false, and the whole
                        // map is replaced by four keys set to false. SetEntity needs an open
                        // transaction; otherwise the exception is swallowed and the document stays
                        // unchanged.
                        entity.Set<bool>(RevitExtensionsDynamicUpdate.FieldEnableDynamicUpdate, false);
                        IDictionary<string, bool> dict = new Dictionary<string, bool>();
                        dict["DReinfBeam"] = false;
                        dict["DReinfColumn"] = false;
                        dict["DReinfFootingSpread"] = false;
                        dict["DReinfWall"] = false;
                        entity.Set<IDictionary<string, bool>>(RevitExtensionsDynamicUpdate.FieldEnableDynamicUpdateExtensions, dict);
                        doc.ProjectInformation.SetEntity(entity);
                    }
                }
            }
            catch { }
        }

        public static Schema GetRevitExtensionsDynamicUpdateSchema()
        {
            return Schema.Lookup(new System.Guid(RevitExtensionsDynamicUpdate.ExtensionsDynamicUpdateSchemaGUID));
        }
    }
}
