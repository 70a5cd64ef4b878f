/*
 * One stored hip/valley configuration: the frame layer it serves and the family types the hip/valley
 * inserter places for each kind of roof member (hip rafter, valley rafter, hip jack, ridge joist).
 * Saved as "<ConfigurationName>.xml" in the hip/valley configurations folder. Written from its callers
 * (HipValleyConfigRepository, HipValleyConfigSelectionProvider, HipValleyInserter).
 */
using System.IO;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyConfigVm : IXmlConfiguration, IXmlConfigurationWithPersistance<HipValleyConfigVm>
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// The layer the configuration is offered for; the repository lists only the configurations of its layer.
        /// </summary>
        public FrameLayerType FrameLayerType { get; set; } = FrameLayerType.Frame;

        public SerializedType HipRafterType { get; set; } = new SerializedType();

        public SerializedType ValleyRafterType { get; set; } = new SerializedType();

        public SerializedType HipJackType { get; set; } = new SerializedType();

        public SerializedType RidgeJoistType { get; set; } = new SerializedType();

        public bool Persist(string name = "")
        {
            if (!string.IsNullOrWhiteSpace(name))
            {
                ConfigurationName = name;
            }

            try
            {
                string path = HipValleyConfigRepository.GetPathToConfigs();
                Directory.CreateDirectory(path);
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigurationName + ".xml"));
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
