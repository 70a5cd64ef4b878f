/*
 * The hip/valley configurations stored in the application data folder ("HipValley Configurations", in the
 * unit system's folder), filtered to one frame layer (FrameLayerType.All: every configuration). GetRepository makes sure the layer has a configuration
 * (a default one is written when none is stored) and resolves each configuration's family types in the
 * document's structural framing types. Written from its callers (HipValleyInserterForMultiRoofs,
 * HipValleyConfigSelectionProvider, CopyFilesFromLibraryService).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyConfigRepository : GenericRepository<HipValleyConfigVm>
    {
        private const string ConfigsFolderName = "HipValley Configurations";

        public FrameLayerType FrameLayerFilter { get; private set; }

        private HipValleyConfigRepository(FrameLayerType frameLayerFilter) : base(false)
        {
            FrameLayerFilter = frameLayerFilter;
            Init();
        }

        public override void ReLoad()
        {
            base.ReLoad();
            _configurations = _configurations?.Where(x => x?.Item != null && (FrameLayerFilter == FrameLayerType.All || x.Item.FrameLayerType == FrameLayerFilter)).ToList();
        }

        public static string GetPathToConfigs()
        {
            return GLOBAL_PARAMETERS.GetConfigPath(ConfigsFolderName, true);
        }

        public override string GetPath()
        {
            return GetPathToConfigs();
        }

        public static HipValleyConfigRepository GetRepository(Document doc, FrameLayerType frameLayerFilter)
        {
            var repository = new HipValleyConfigRepository(frameLayerFilter);
            if (repository.Configurations == null || !repository.Configurations.Any())
            {
                GetDefaultConfig(frameLayerFilter).Persist();
                repository = new HipValleyConfigRepository(frameLayerFilter);
            }

            repository.FindTypesInDocument(doc);
            return repository;
        }

        private static HipValleyConfigVm GetDefaultConfig(FrameLayerType frameLayerFilter)
        {
            // the repository of every layer gets a default for the frame layer
            if (frameLayerFilter == FrameLayerType.All)
            {
                frameLayerFilter = FrameLayerType.Frame;
            }

            return new HipValleyConfigVm
            {
                ConfigurationName = "Default Configuration " + frameLayerFilter,
                GUID = System.Guid.NewGuid().ToString().ToUpper(),
                IsPedefinedConfig = true,
                FrameLayerType = frameLayerFilter
            };
        }

        private void FindTypesInDocument(Document doc)
        {
            if (doc == null || Configurations == null)
            {
                return;
            }

            List<FamilySymbol> framingTypes = new FilteredElementCollector(doc)
                .OfClass(typeof(FamilySymbol))
                .OfCategory(BuiltInCategory.OST_StructuralFraming)
                .Cast<FamilySymbol>()
                .ToList();

            foreach (DeserializedObjectFromFile<HipValleyConfigVm> config in Configurations)
            {
                HipValleyTypeValidation.FindAndSetType(config.Item.HipRafterType, framingTypes);
                HipValleyTypeValidation.FindAndSetType(config.Item.ValleyRafterType, framingTypes);
                HipValleyTypeValidation.FindAndSetType(config.Item.HipJackType, framingTypes);
                HipValleyTypeValidation.FindAndSetType(config.Item.RidgeJoistType, framingTypes);
            }
        }
    }
}
