/*
 * Finds the family types a configuration names in the document's framing types (the beam types
 * cache): by unique id when types are found by id (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID),
 * else by family and type name; among the types of a structural material (of all when it is
 * Undefined) that pass the configuration's type filter while type filtering is on. A type found is
 * set on the configuration (CheckTypeUtils.SetType: id or names, found in the project); a type not
 * found is marked as originally not found.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public class TypesChecker
    {
        private readonly TypesFilter _typesFilter;

        public TypesChecker(TypesFilter typesFilter)
        {
            _typesFilter = typesFilter;
        }

        /// <summary>The types of the material (all of them for Undefined) that pass the type filter while type filtering is on.</summary>
        private List<FamilySymbol> GetTypes(BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            if (beamCache == null)
                return new List<FamilySymbol>();
            IEnumerable<FamilySymbol> types = materialType == StructuralMaterialType.Undefined
                ? beamCache.TypeUniqueIdToSymbolDataMap.Values
                : beamCache.TypeUniqueIdToSymbolDataMapp.TryGetValue(materialType, out var byId)
                    ? byId.Values
                    : Enumerable.Empty<FamilySymbol>();
            if (_typesFilter != null && (GLOBAL_SETTINGS.ActivateTypesFilter || _typesFilter is TypesFilterWithAdditionalFilter))
            {
                var filter = TypesFilterInstance.GetTypesFilterInstance(_typesFilter, types.FirstOrDefault()?.Document);
                types = types.Where(filter.AllowElement);
            }
            return types.ToList();
        }

        /// <summary>The type named by id (when types are found by id) or by family and type name.</summary>
        private FamilySymbol Find(BeamTypesCahce beamCache, StructuralMaterialType materialType, string typeUid, string familyName, string typeName)
        {
            var types = GetTypes(beamCache, materialType);
            if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
                return string.IsNullOrWhiteSpace(typeUid) ? null : types.FirstOrDefault(x => x.UniqueId == typeUid);
            return types.FirstOrDefault(x => x.FamilyName == familyName && x.Name == typeName);
        }

        /// <summary>Finds the group's type and sets it on the group (foundInCurrentProject as told); returns the type or null.</summary>
        public FamilySymbol FindAndSetType(BeamTypesCahce beamCache, StructuralMaterialType materialType, CommonTypeInfoBase commonTypeInfo, bool foundInCurrentProject)
        {
            if (commonTypeInfo == null)
                return null;
            var symbol = Find(beamCache, materialType, commonTypeInfo.TypeUID, commonTypeInfo.TypeFamilyName, commonTypeInfo.TypeName);
            CheckTypeUtils.SetType(commonTypeInfo, symbol, foundInCurrentProject);
            return symbol;
        }

        /// <summary>Finds and sets the group's type.</summary>
        public FamilySymbol FindAndSetType(CommonTypeInfoBase commonTypeInfo, BeamTypesCahce beamCache, StructuralMaterialType materialType) =>
            FindAndSetType(beamCache, materialType, commonTypeInfo, true);

        /// <summary>Finds and sets the type of each member of the custom join.</summary>
        public void FindAndSetType(CustomConnectionBase customConnection, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            if (customConnection?.Definition?.Items == null)
                return;
            foreach (CustomJoinItemWithType item in customConnection.Definition.Items)
                FindAndUpdateType(item?.TypeDefinition, beamCache, materialType);
        }

        /// <summary>Finds and sets the types of the members of every ridge.</summary>
        public void FindAndSetType(FrameRidgeSettings ridgeSettings, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            if (ridgeSettings == null)
                return;
            foreach (var block in ridgeSettings.GetAllRidgeBlocks())
                FindAndSetType(block, beamCache, materialType);
        }

        /// <summary>Finds and sets the type of a frame end connection and of the members of its custom join.</summary>
        public void FindAndSetType(FrameConfigurationInfo configuration, RotatableConnectionBase connection, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            if (connection == null)
                return;
            FindAndSetType(beamCache, materialType, connection, true);
            FindAndSetType(connection.CustomConnection, beamCache, materialType);
        }

        /// <summary>Finds the type and sets it on it; true when it was found.</summary>
        public bool FindAndUpdateType<T>(T type, BeamTypesCahce beamCache, StructuralMaterialType materialType) where T : SerializedType
        {
            if (type == null)
                return false;
            var symbol = Find(beamCache, materialType, type.TypeUID, type.TypeFamilyName, type.TypeName);
            CheckTypeUtils.SetType(type, symbol);
            return symbol != null;
        }

        /// <summary>Checks every type of a layered list; true when all were found.</summary>
        public bool IsAllLayeredTypesValid<T>(IEnumerable<T> types, BeamTypesCahce beamCache, StructuralMaterialType materialType) where T : SerializedType
        {
            bool valid = true;
            if (types == null)
                return valid;
            foreach (var type in types)
            {
                if (type != null)
                    valid &= FindAndUpdateType(type, beamCache, materialType);
            }
            return valid;
        }

        /// <summary>Checks the type of each member of a custom join; true when all were found.</summary>
        public bool IsAllLayeredTypesValid(IEnumerable<CustomJoinItemWithType> items, BeamTypesCahce beamCache, StructuralMaterialType materialType) =>
            IsAllLayeredTypesValid(items?.Select(x => x?.TypeDefinition), beamCache, materialType);

        /// <summary>
        /// Checks a type stored as id and names: a type found gives its id (or, when types are found
        /// by id, its names) and sets isValid; isValid is left as it is when none is found.
        /// </summary>
        public void CheckType(BeamTypesCahce beamCache, StructuralMaterialType materialType, ref string typeUid, ref string familyName, ref string typeName, ref bool isValid)
        {
            var symbol = Find(beamCache, materialType, typeUid, familyName, typeName);
            if (symbol == null)
                return;
            typeUid = symbol.UniqueId;
            familyName = symbol.FamilyName;
            typeName = symbol.Name;
            isValid = true;
        }
    }
}
