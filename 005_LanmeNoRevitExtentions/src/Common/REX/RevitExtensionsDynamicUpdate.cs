/*
 * Switches off the dynamic-update flags kept in an extensible-storage entity on Project
 * Information, found through a fixed schema GUID. The entity is changed only when the schema is
 * loaded, the document and its Project Information exist, and the entity is valid; any error is
 * swallowed.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.Revit.Extentions.Common.REX
{
    public class RevitExtensionsDynamicUpdate
    {
        /// <summary>
        /// Parsed into a Guid by GetRevitExtensionsDynamicUpdateSchema.
        /// </summary>
        public static string ExtensionsDynamicUpdateSchemaGUID = "a374c6a6-0384-41a3-b052-7947262d222f";
        public static string FieldEnableDynamicUpdate = "EnableDynamicUpdate";
        public static string FieldEnableDynamicUpdateExtensions = "DynamicUpdateExtensions";

        public static void TurnOffRevitExtensionsDynamicUpdate(Document doc)
        {
            try
            {
                Schema schema = GetRevitExtensionsDynamicUpdateSchema();

                if (schema != null && doc != null && doc.ProjectInformation != null)
                {
                    Entity info = doc.ProjectInformation.GetEntity(schema);
                    if (info != null && info.IsValid())
                    {
                        info.Set(FieldEnableDynamicUpdate, false);
                        // The whole map field is replaced, so only these four keys, all false,
                        // remain stored.
                        IDictionary<string, bool> d = new Dictionary<string, bool>();

                        d["DReinfBeam"] = false;
                        d["DReinfColumn"] = false;
                        d["DReinfFootingSpread"] = false;
                        d["DReinfWall"] = false;

                        info.Set(FieldEnableDynamicUpdateExtensions, d);

                        // Changes made to the Entity take effect only when it is written back to
                        // the element.
                        doc.ProjectInformation.SetEntity(info);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Schema.Lookup returns null when no schema with this GUID is loaded;
        /// TurnOffRevitExtensionsDynamicUpdate checks for that.
        /// </summary>
        public static Schema GetRevitExtensionsDynamicUpdateSchema()
        {
            return Schema.Lookup(new Guid(ExtensionsDynamicUpdateSchemaGUID));
        }
    }
}
