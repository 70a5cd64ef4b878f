/*
 * Loads joined opening configurations from XML for one opening-to-opening join type and material,
 * and prepares each one for use. GetRepository builds the repository from the configuration path,
 * sets the material, beam cache and join type, and then reloads it. AfterReload narrows the loaded
 * set to CurrentJoinType, checks opening type validity for wood, steel and precast concrete, and
 * links each configuration to its custom connections. GetAllJoinConfigsFull wraps GetRepository
 * and returns GetConfigBaseInfo(false).
 */
using LanmeNo.Repository.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.MenuBuilder;
using LanmeNo.Repository;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public class JoinedOpeningConfigRepository<T> : LayeredConfigs.XmlConfigurationRepositoryBase<T> where T : JoinedOpeningConfig
    {
        public StructuralMaterialType CurrentMaterialType;
        public OpeningOpeningJoinType CurrentJoinType;
        public BeamTypesCahce GlobalBeams = new BeamTypesCahce();
        public JoinedOpeningConfigRepository(string path, bool createDirecotryIfNotExists = true) : base(path, createDirecotryIfNotExists)
        {
        }
        public void LoadDefaultConfigIfNoConfiguraionsFound()
        {

        }
        public override void AfterReload()
        {
            try
            {
                // Configurations whose JoinType differs from CurrentJoinType are dropped; if this
                // filtering throws, the unfiltered set is kept.
                this.Configurations = this.Configurations.ToList().Where(x => x.Item.JoinType == this.CurrentJoinType);
            }
            catch (Exception exc)
            {
            }
            foreach (var cnf in this.Configurations)
            {
                // Failures are caught for each configuration separately, so one bad entry does not
                // stop the rest from being validated and linked.
                try
                {
                    // For any other material type, IsValid is left as loaded. Validity is judged
                    // against GlobalBeams and its LastSeenTypesFilter.
                    if (CurrentMaterialType == StructuralMaterialType.Wood || CurrentMaterialType == StructuralMaterialType.Steel || CurrentMaterialType == StructuralMaterialType.PrecastConcrete)
                    {
                        cnf.Item.IsValid = cnf.Item.IsAllOpeningTypesValid(CurrentMaterialType, this.GlobalBeams, this.GlobalBeams.LastSeenTypesFilter);
                    }

                    CustomConnectionLinkToConfiguration
                                .OnJoinedOpeningConfigurationDeserialized(cnf.Item);
                }
                catch (Exception exc)
                {
                }
            }
        }
        public static List<JoinedOpeningConfig> GetAllJoinConfigsFull(FrameConfigurationData confData, StructuralMaterialType mt, BeamTypesCahce beamCache)
        {
            JoinedOpeningConfigRepository<JoinedOpeningConfig> rep = GetRepository(confData, mt, beamCache);
            return rep.GetConfigBaseInfo(false);
        }
        public static
                JoinedOpeningConfigRepository<JoinedOpeningConfig>
                    GetRepository(FrameConfigurationData confData,
                   StructuralMaterialType mt,
                   BeamTypesCahce beamCache)
        {
            // The fields are set in the object initializer so they are in place when ReLoad runs;
            // AfterReload filters and validates by them.
            var result = new
                    JoinedOpeningConfigRepository<JoinedOpeningConfig>(JoinedOpeningConfig.GetPath(confData, true))
                        { CurrentMaterialType = mt, GlobalBeams = beamCache, CurrentJoinType = confData.OpeningToOpeningJoinType };
            result.ReLoad();
            return result;
        }
    }
}
