/*
 * Defines the record kept on a split sheathing/paneling part, holding the applied split
 * configuration's name and Guid, the configuration itself and its openings, together with the
 * provider that writes or removes it in the element's extended data. PartSplitInfoProvider takes
 * its schema from PartSplitInfoSchemaProvider, which builds a new schema object with the same
 * fixed Guid and names on each Provide call.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.Common.Persistance.ExtendedData;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Configuration;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    public class PartSplitInfo
    {
        public PartSplitInfo()  {  }

        public ConfigurationNameAndGuid AppliedSplitConfiguration { get; set; }

        public PartOrSheathingConfiguration Configuration { get; set; }

        public List<OpeningInfoForPersistence> Openings { get; set; }
    }


    public class PartSplitInfoSchemaProvider : IProvider<GeneralElementSchema<PartSplitInfo>>
    {
        public GeneralElementSchema<PartSplitInfo> Provide()
        {
            return new GeneralElementSchema<PartSplitInfo>(new Guid("840F8810-2C66-4AA4-A34E-34189FE033EE"), "Tools4Revit_Sheating_Panleling_Schema", "Entity for persisting splited part information", "SheathingPanelingPartInformation");

        }
    }

    public class PartSplitInfoProvider : InfoFromExtendedDataSchemaProvider<PartSplitInfo>, IValueSetter<Element, PartSplitInfo>
    {
        public PartSplitInfoProvider() : base(new PartSplitInfoSchemaProvider()) { }

        /// <summary>
        /// Returns true even when no schema provider is set and nothing is written.
        /// </summary>
        public bool SetValue(Element element, PartSplitInfo info)
        {
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }

        /// <summary>
        /// Deletes everything stored under this schema on the element and, like SetValue, always
        /// returns true.
        /// </summary>
        public bool ClearPersistedData(Element element)
        {
            PersistanceSchemaProvider?.Provide().DeleteAllFrom(element);
            return true;
        }
    }
}
