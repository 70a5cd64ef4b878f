/*
 * Groups two schema name strings as static fields, one nested class per schema.
 */
namespace LanmeNo.Revit.Extentions.Common
{
    public class MySchema
    {
        public class ParameterDataManagerSchemaData
        {
            public static string SchemaName = "ParameterDataManager";
        }
        public class RvtPersistenceSchemaData
        {
            public static string SchemaName = "RvtPersistence";
        }
    }
}
