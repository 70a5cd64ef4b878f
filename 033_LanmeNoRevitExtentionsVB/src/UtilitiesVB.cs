/*
 * Static helpers that show localized messages in WinForms message boxes with an exclamation icon,
 * captioned with the component display name from the config app domain. Each message helper
 * catches any exception from the lookup or the display, so a failure shows nothing. SetCaptions
 * fills the display caption of each filter field from its localization code.
 */
using System;
using System.Windows.Forms;
using LanmeNo.Utilities;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using Ac.Mui;

namespace LanmeNo.Revit.Extentions.VB
{
    public class UtilitiesVB
    {
        public UtilitiesVB()
        {
        }

        public static void ShowMessage(string messageCode)
        {
            try
            {
                MessageBox.Show(Localization.GetString(messageCode), AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Passes args to the localization lookup together with the code.
        /// </summary>
        public static void ShowMessage(string messageCode, params string[] args)
        {
            try
            {
                MessageBox.Show(Localization.GetString(messageCode, args), AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// If the lookup or the display throws, this returns No, so callers see a failure as a
        /// refusal.
        /// </summary>
        public static DialogResult ShowMessageYesNo(string messageCode, string[] args)
        {
            try
            {
                return MessageBox.Show(Localization.GetString(messageCode, args), AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            }
            catch (Exception)
            {
                return DialogResult.No;
            }
        }

        /// <summary>
        /// Shows the text as given, with no localization lookup.
        /// </summary>
        public static void ShowText(string text)
        {
            try
            {
                MessageBox.Show(text, AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overwrites each field's Caption with the string for its mlCode. Unlike the message
        /// helpers, this has no try, so a lookup exception reaches the caller.
        /// </summary>
        public static void SetCaptions(ref ElementFilter filter)
        {
            foreach (Field fl in filter.Fields)
            {
                fl.Caption = Localization.GetString(fl.mlCode);
            }
        }

        public static void ShowProgress(string code)
        {
            try
            {
                string item = Localization.GetString(code);
            }
            catch (Exception)
            {
            }
        }

        public static void HideProgress()
        {
        }
    }
}
