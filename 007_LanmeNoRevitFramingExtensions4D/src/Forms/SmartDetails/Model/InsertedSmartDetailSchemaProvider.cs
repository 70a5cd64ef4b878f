/*
 * Describes the extensible-storage schema for inserted-detail data: a fixed GUID, schema name,
 * description and field name.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils.PersistanceUtils;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class InsertedSmartDetailSchemaProvider : IProvider<GeneralElementSchema<IEInfo>>
    {
        public GeneralElementSchema<IEInfo> Provide()
        {
            // Stored entities are found by this schema GUID, so changing it hides data already
            // saved on elements.
            return new GeneralElementSchema<IEInfo>(new Guid("3C14D668-963C-4E46-AA3E-3787E62F1C0D"), "Tools4Revit_SmartDetails_InsertedDetail_Schema", "Entity for persisting inserted Smart Detail information", "InsertedDetailInformation");
        }
    }
}
