/*
 * Describes the extended-data schema under which copy stamps are saved, with a fixed GUID, a
 * schema name and two further strings. Keeping the GUID unchanged lets stamps written by earlier
 * runs be read back.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils.PersistanceUtils;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate
{
    public class CopiedElementFromViewToViewInfoSchemaProvider : IProvider<GeneralElementSchema<CopiedElementFromViewToViewInfo>>
    {
        public GeneralElementSchema<CopiedElementFromViewToViewInfo> Provide()
        {
            return new GeneralElementSchema<CopiedElementFromViewToViewInfo>(
                new Guid("784412A7-16DE-4FF2-A9FA-472A757CDD26"),
                "Tools4Revit_Copied_Element_From_View_Schema",
                "Entity for persisting copied element infos",
                "Info");
        }
    }
}
