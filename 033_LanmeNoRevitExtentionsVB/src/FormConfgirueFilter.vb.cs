/*
 * Implements the F1 help contract for the filter dialog, so that a help request opens the help
 * through ConfigAppDomain.
 */
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.AppDomainUtils;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.VB
{
    partial class FormConfgirueFilter : IF1Help
    {
        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            ConfigAppDomain.ShowHelp();
        }
    }
}
