/*
 * Maps a MessageDialogIcon value to an icon ControlTemplate taken from SharedResources. Each
 * provider instance looks up its templates once, when it is constructed, and holds them in fields.
 * Get then only picks one of those stored templates, so later calls do no resource lookups.
 */
using LanmeNo.Wpf.Controls;

namespace LanmeNo.CommonControls.UI.DialogService
{
    public class MessageDialogIconTemplateProvider
    {
        /// <summary>
        /// The as-cast leaves a field null if the resource is missing or is not a ControlTemplate,
        /// and Get then returns null for that icon.
        /// </summary>
        private System.Windows.Controls.ControlTemplate _noneTemplate = SharedResources.GetResource("Icon_Info") as System.Windows.Controls.ControlTemplate;
        private System.Windows.Controls.ControlTemplate _informationTemplate = SharedResources.GetResource("Icon_Info") as System.Windows.Controls.ControlTemplate;
        private System.Windows.Controls.ControlTemplate _successTemplate = SharedResources.GetResource("Icon_Success") as System.Windows.Controls.ControlTemplate;
        private System.Windows.Controls.ControlTemplate _warningTemplate = SharedResources.GetResource("Icon_Warning") as System.Windows.Controls.ControlTemplate;
        private System.Windows.Controls.ControlTemplate _errorTemplate = SharedResources.GetResource("Icon_Error") as System.Windows.Controls.ControlTemplate;
        private System.Windows.Controls.ControlTemplate _questionTemplate = SharedResources.GetResource("Icon_QuestionMark") as System.Windows.Controls.ControlTemplate;
        /// <summary>
        /// Exclamation reuses the Icon_Warning key, so it looks the same as Warning.
        /// </summary>
        private System.Windows.Controls.ControlTemplate _exclamationTemplate = SharedResources.GetResource("Icon_Warning") as System.Windows.Controls.ControlTemplate;
        
        public System.Windows.Controls.ControlTemplate Get(MessageDialogIcon icon)
        {
            switch (icon)
            {
                case MessageDialogIcon.Success:
                    return _successTemplate;
                case MessageDialogIcon.Information:
                    return _informationTemplate;
                case MessageDialogIcon.Warning:
                    return _warningTemplate;
                case MessageDialogIcon.Error:
                    return _errorTemplate;
                case MessageDialogIcon.Question:
                    return _questionTemplate;
                case MessageDialogIcon.Exclamation:
                    return _exclamationTemplate;
            }

            // Any icon value without a case above, None included, ends here and gets the Icon_Info
            // template.
            return _noneTemplate;
        }
    }
}
