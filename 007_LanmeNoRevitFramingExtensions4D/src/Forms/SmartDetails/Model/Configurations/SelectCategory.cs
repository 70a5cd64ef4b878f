/*
 * Lists the element categories offered as a choice, each with a localization key and a caption,
 * with explicit values from 0 to 12.
 */
using LanmeNo.Wpf.Extensions.Attributes;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    public enum SelectCategory
    {
        /// <summary>
        /// This member is 0, so an unset SelectCategory reads as all categories.
        /// </summary>
        [LocalizationKey("cAllCategories", "All Categories")]
        allcategories = 0,
        [LocalizationKey("globalCaptionGenericModel", "Generic Model")]
        genericmodel = 1,
        [LocalizationKey("globalCaptionStructuralFraming", "Structural Framing")]
        structuralframing = 2,
        [LocalizationKey("globalCaptionStrucutralConnection", "Structural Connections")]
        structuralconnections = 3,
        /// <summary>
        /// Values 4 to 12 cover MEP categories: fittings, equipment, accessories and fabrication
        /// hangers.
        /// </summary>
        [LocalizationKey("globalCaptionCableTrayFittings", "Cable Tray Fittings")]
        CableTrayFitting = 4,
        [LocalizationKey("globalCaptionConduitFittings", "Conduit Fittings")]
        ConduitFitting = 5,
        [LocalizationKey("globalCaptionDuctFittings", "Duct Fittings")]
        DuctFitting = 6,
        [LocalizationKey("globalCaptionPipeFittings", "Pipe Fittings")]
        PipeFitting = 7,
        [LocalizationKey("globalCaptionMechanicalEquipment", "Mechanical Equipment")]
        MechanicalEquipment = 8,
        [LocalizationKey("globalCaptionElectricalEquipment", "Electrical Equipment")]
        ElectricalEquipment = 9,
        [LocalizationKey("globalCaptionDuctAccessories", "Duct Accessories")]
        DuctAccesories = 10,
        [LocalizationKey("globalCaptionPipeAccessories", "Pipe Accessories")]
        PipeAccesories = 11,
        /// <summary>
        /// The interface shows "Fabrication Hangers", but ToString and Enum.Parse use the name
        /// FabricationDuctwork, and the stored number is 12.
        /// </summary>
        [LocalizationKey("globalCaptionFabricationHangers", "Fabrication Hangers")]
        FabricationDuctwork = 12
    }
}
