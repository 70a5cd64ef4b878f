using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.Common.FormSettings
{
    /// <summary>
    /// The place on screen of the swing direction settings form, kept like any other form's.
    /// </summary>
    public static class FormSettingsManagerSetSwingDirection
    {
        public static void LoadFormData(Form form) => FormSettingsManager.LoadFormData(form);

        public static void SaveFormData(Form form) => FormSettingsManager.SaveFormData(form);
    }
}
