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

        /// <summary>Whether a form of that name is open.</summary>
        public static bool IsFormOpen(string formName)
        {
            return GetFormOpen(formName) != null;
        }

        /// <summary>Brings the form to the front, restoring it when it is minimized.</summary>
        public static void ActivateForm(Form form)
        {
            if (form == null)
            {
                return;
            }
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Activate();
        }
    }
}
