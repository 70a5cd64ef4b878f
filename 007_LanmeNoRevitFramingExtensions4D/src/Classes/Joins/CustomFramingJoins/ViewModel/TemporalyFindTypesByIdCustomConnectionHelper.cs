/*
 * Keeps the saved custom join configurations in step when the tool switches between finding types
 * by id and by family and type name: each member's type is looked up the old way and given the
 * keys of the new one, and the configurations are written back.
 */
using System.IO;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class TemporalyFindTypesByIdCustomConnectionHelper
    {
        /// <summary>Looks up the type of each member of the join and sets it on the member.</summary>
        public static void CheckTypes(CustomJoinVm customJoin, TypesChecker checker)
        {
            if (customJoin?.Items == null)
                return;
            var materialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            foreach (var item in customJoin.Items)
            {
                if (item?.TypeDefinition != null)
                    checker.FindAndUpdateType(item.TypeDefinition, GLOBAL_SETTINGS.GlobalBeamsCache, materialType);
            }
        }

        /// <summary>Reads every custom join folder again (checking its types) and writes each configuration back.</summary>
        public void FindTypesAndResaveConfigurations()
        {
            string joinsFolder = Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "CustomFramingJoins");
            if (!Directory.Exists(joinsFolder))
                return;
            foreach (var folder in Directory.GetDirectories(joinsFolder))
            {
                var repository = CachedCustomJoinVmRepository.GetCachedRepository(Path.GetFileName(folder));
                repository.ReLoad();
                foreach (var config in repository.Configurations.ToList())
                    config.Item?.Persist();
            }
        }
    }
}
