/*
 * The handle of the configuration tree window's view model that its views can bind the document
 * through; nothing reads from it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    public class WPF_DOC_HACk
    {
    }
}
