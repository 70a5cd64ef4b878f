/*
 * The extensible-storage schema of the older inserted-detail records: one string map field whose
 * entry under the field name holds the record's XML. It is only looked up, never created, so a
 * document without such records gives null.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public static class InsertedElementsInformation
    {
        public const string FieldName = "InsertedElementsInformation";

        private static readonly Guid SchemaGuid = new Guid("D82A14A7-CE0E-42E2-94B1-DC8BB8A8E397");

        public static Schema GetSchema()
        {
            return Schema.Lookup(SchemaGuid);
        }
    }
}
