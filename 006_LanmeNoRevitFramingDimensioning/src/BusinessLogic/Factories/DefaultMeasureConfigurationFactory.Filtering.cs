using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories
{
    public static partial class DefaultMeasureConfigurationFactory
    {
        /// <summary>
        /// The categories a multi-category rule (line based or not hosted point based) can't take its
        /// filter parameters from: those measured by a rule of their own (the categories MeasureRule
        /// names).
        /// </summary>
        public static readonly IReadOnlyList<BuiltInCategory> SmartDimensionsExcludedCategoriesFromAllModelCategories = new[]
        {
            BuiltInCategory.OST_StructuralFraming,
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Parts,
            BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_Doors,
            BuiltInCategory.OST_DuctCurves,
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_CableTray,
            BuiltInCategory.OST_Conduit,
            BuiltInCategory.OST_DuctFitting,
            BuiltInCategory.OST_PipeFitting,
            BuiltInCategory.OST_ConduitFitting,
            BuiltInCategory.OST_CableTrayFitting,
            BuiltInCategory.OST_StructuralFoundation,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Rooms,
            BuiltInCategory.OST_Assemblies,
            BuiltInCategory.OST_Stairs,
            BuiltInCategory.OST_Rebar,
            BuiltInCategory.OST_ElectricalFixtures,
            BuiltInCategory.OST_MechanicalEquipment,
            BuiltInCategory.OST_SpecialityEquipment,
            BuiltInCategory.OST_Grids,
            BuiltInCategory.OST_Levels,
        };
    }
}
