/*
 * The about box of a package's component: the component's and the package's names and versions, the
 * solution, and the about text (the component's AboutText value where it has one).
 */
using System.Text;
using System.Windows.Forms;
using Ac.Products;

namespace Ac.ExtensionsApp
{
    public static class Manager
    {
        public static void ShowAboutInfo(InstalledPackageBase installedPackage, Package package, string componentId, string defaultAboutText, bool showLicenceButton)
        {
            var component = package.Components.GetComponent(componentId);
            var text = new StringBuilder()
                .AppendLine(component.DisplayName + " " + component.DisplayVersion)
                .AppendLine(package.DisplayName + " " + package.DisplayVersion)
                .AppendLine(package.Definition.Solution)
                .AppendLine()
                .AppendLine(component.Parameters.GetValue("AboutText") ?? defaultAboutText);
            // showLicenceButton asks for a button showing the licence information. This plain box has none:
            // that information is the licensing agent's, which grants no licence here.
            MessageBox.Show(text.ToString(), "About " + component.DisplayName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
