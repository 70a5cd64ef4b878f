using System.Windows.Forms;

namespace LanmeNo.Utilities
{
    /// <summary>Lookups among the application's open forms.</summary>
    public static class FormUtilities
    {
        /// <summary>The open form of that name; null when none is open.</summary>
        public static Form GetFormOpen(string formName)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.Name == formName)
                {
                    return form;
                }
            }
            return null;
        }
    }
}
