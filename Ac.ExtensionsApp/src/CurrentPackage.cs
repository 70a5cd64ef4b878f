/*
 * The package the running add-ins are installed with: read once from Package.xml in the folder this
 * library is installed in (see Ac.Products.Package for the file), and the component of the add-in
 * that asks for it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Ac.Products;

namespace Ac.ExtensionsApp
{
    public static class CurrentPackage
    {
        public const string PackageFileName = "Package.xml";

        private static readonly Lazy<InstalledPackageBase> _installedPackage = new Lazy<InstalledPackageBase>(() =>
            new InstalledPackageBase(Path.GetDirectoryName(typeof(CurrentPackage).Assembly.Location)));

        private static readonly Lazy<Package> _package = new Lazy<Package>(() =>
            Package.Load(Path.Combine(InstalledPackage.ProgramLocation, PackageFileName)));

        public static InstalledPackageBase InstalledPackage => _installedPackage.Value;

        public static Package Package => _package.Value;

        /// <summary>The component whose id is the asking add-in's assembly name (see CurrentComponentId); null where the package has none.</summary>
        public static Component Component
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Package.Components.GetComponent(Assembly.GetCallingAssembly().GetName().Name);
        }
    }
}
