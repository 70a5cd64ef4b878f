/*
 * Loads opening configurations from an XML folder through the layered repository base, then
 * adjusts each loaded item. After every reload it keeps only configurations of the current opening
 * type, unless that type is Undefined. When a structural material is known, it also migrates older
 * joins, relinks custom connections and records whether each configuration is valid. The static
 * GeRepository helpers get one repository per path from the global cache. They build it with
 * Undefined as the opening type, so no filtering happens, and with directory creation turned off.
 */
using System.Linq;

using Autodesk.Revit.DB.Structure;

using LanmeNo.Repository.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class FrameInfoOpeningConfigRepository<T> : LayeredConfigs.XmlConfigurationRepositoryBase<T> where T : FrameInfoOpeningConfig
    {
        /// <summary>
        /// Stud block handed to the top and bottom cripple migration in AfterReload. It is null
        /// when GeRepository got a null frame.
        /// </summary>
        CustomConnectionBase _studBlock;

        public StructuralMaterialType CurrentMaterialType;
        public BeamTypesCahce beamCache = new BeamTypesCahce();
        public WallOpeningType CurrentOpeningType = WallOpeningType.Undefined;

        /// <summary>
        /// AfterReload is called at the end of this body because it reads the stud block, material,
        /// beam cache and opening type, which are only set here.
        /// </summary>
        public FrameInfoOpeningConfigRepository(string path, CustomConnectionBase studBlock, StructuralMaterialType materialType,
            BeamTypesCahce beamCache, WallOpeningType openingType, bool createDirecotryIfNotExists = true)
            : base(path, createDirecotryIfNotExists)
        {
            _studBlock = studBlock;
            CurrentMaterialType = materialType;
            this.beamCache = beamCache;
            CurrentOpeningType = openingType;

            AfterReload();
        }

        public static FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> GeRepository(string path, TotalFrame frame)
        {
            // The path is the cache key. The factory, and with it the frame's stud block, only
            // matter when the cache has to build a new repository for that path.
            return GlobalCache.CacheManager.Get(path, () =>
            {
                return new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(path,
                    frame?.GetStudBlock(), GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache, WallOpeningType.Undefined, false);
            });
        }
        public static FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> GeRepository(string path, CustomConnectionBase studBlock)
        {
            return GlobalCache.CacheManager.Get(path, () =>
            {
                return new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(path,
                    studBlock, GLOBAL_STATE.GetCurrentStructuralMaterialType(), GLOBAL_SETTINGS.GlobalBeamsCache, WallOpeningType.Undefined, false);
            });
        }
        public void LoadDefaultConfigIfNoConfiguraionsFound()
        {
        }
        public override void AfterReload()
        {
            // Any exception while filtering is swallowed and leaves Configurations unfiltered.
            // ToList takes a snapshot, and Where over it stays lazy.
            try
            {if (CurrentOpeningType != WallOpeningType.Undefined)
                {
                    Configurations = Configurations.ToList().Where(x => x.Item.OpeningType == CurrentOpeningType);
                }
            }
            catch
            {
            }
            // Each configuration has its own try block, so a failure stops only that item's
            // remaining steps and the loop moves on to the next one.
            foreach (var el in Configurations)
            {
                try
                {
                    // With an Undefined material nothing runs: no migration, no relinking, and
                    // IsValid stays as it was loaded.
                    if (CurrentMaterialType != StructuralMaterialType.Undefined)
                    {
                        MigrateTopBottomCripplesToCustomJoins.Migrate(el.Item, _studBlock);
                        CustomConnectionLinkToConfiguration.OnOpeningConfigurationDeserialized(el.Item);
                        // Validity is checked after the cripple migration and connection
                        // relinking, but before the header and sill migration below, so that last
                        // migration does not affect IsValid.
                        el.Item.IsValid = el.Item.IsAllOpeningTypesValid(CurrentMaterialType, beamCache, el.Item.GetFullPath(PathToDirectory));
                        MigrateOldOpeningHeadersSillsToCustomJoins.Migrate(el.Item);
                    }
                }
                catch
                {
                }
            }
        }
    }
}
