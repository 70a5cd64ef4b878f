/*
 * Supplies the fixed storage schema under which a SleeperInsertionInfo is written to and read from
 * an element.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils.PersistanceUtils;
using System;

namespace  LanmeNo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance
{
    public class SleeperPersistanceSchemaProvider : IProvider<GeneralElementSchema<SleeperInsertionInfo>>
    {
        public GeneralElementSchema<SleeperInsertionInfo> Provide()
        {

            // Each call builds a new schema object with the same guid, name and field name, so
            // writers and readers always get matching values.
            return new GeneralElementSchema<SleeperInsertionInfo>(
                    schemaGuid: new Guid("682FE3E9-195D-4716-A1D0-E0BBAAA031A6"),
                    schemaName: "Tools4Revit_Inserted_Sleeper_Info_Schema",
                    documentation: "Entity for persisting insertion information",
                    fieldName: "SleeperInsertionInformation"
            );
        }
    }
}
