/*
 * This add-in's entry in the package it is installed with: its component (see Package.xml beside the
 * add-in) and the location of the component's library, which the component names in its
 * ComponentLibraryLocation value.
 */
using Ac.Products;

namespace LanmeNo.CncWood
{
    public class AcCoreAddinLibraryDataPackage
    {
        public static AcCoreAddinLibraryDataPackage CurrentPackage { get; } = new AcCoreAddinLibraryDataPackage();

        public Component Component => Ac.ExtensionsApp.CurrentPackage.Component;

        public string ComponentLibraryLocation => Component.Parameters.GetValue("ComponentLibraryLocation");
    }
}
