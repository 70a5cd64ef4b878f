/*
 * Why a configuration form is opened: type, instance, or type before placing an instance.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum FormShowReason
    {
        ModifyTypeConfiguration = 0,
        ModifyInstanceConfiguration = 1,
        ModifyTypeBeforePlacingInstanceConfiguration = 2,
    }
}
