using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories
{
    /// <summary>
    /// Defaults of dimensioning rules: the family-instance categories smart dimensions measure, and
    /// the category whose parameters a rule's filters offer when the rule has no category of its
    /// own.
    /// </summary>
    public static partial class DefaultMeasureConfigurationFactory
    {
        public static readonly IReadOnlyList<BuiltInCategory> SmartDimensionsFamilyInstaceCategories = new[]
        {
            BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_Doors,
            BuiltInCategory.OST_DuctFitting,
            BuiltInCategory.OST_PipeFitting,
            BuiltInCategory.OST_ConduitFitting,
            BuiltInCategory.OST_CableTrayFitting,
            BuiltInCategory.OST_StructuralFoundation,
            BuiltInCategory.OST_ElectricalFixtures,
            BuiltInCategory.OST_MechanicalEquipment,
            BuiltInCategory.OST_SpecialityEquipment,
        };

        /// <summary>
        /// The rule's own category; for a rule keyed by group (Category -1): structural columns for
        /// columns (4), generic models for face based (1, 11), hosted (3) and point based (2)
        /// details, and structural framing otherwise.
        /// </summary>
        public static long GetCategoryForParametersWhenCategoryInvalid(MeasureRule rule)
        {
            if (rule.Category != -1L)
            {
                return rule.Category;
            }

            switch (rule.GroupId)
            {
                case 4:
                    return (long)BuiltInCategory.OST_StructuralColumns;
                case 1:
                case 11:
                case 2:
                case 3:
                    return (long)BuiltInCategory.OST_GenericModel;
                default:
                    return (long)BuiltInCategory.OST_StructuralFraming;
            }
        }
    }
}
