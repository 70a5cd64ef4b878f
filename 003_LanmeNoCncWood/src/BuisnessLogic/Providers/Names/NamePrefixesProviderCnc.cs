/*
 * The name prefixes a CNC export file name may start with: the project number, the prefix the
 * file name provider knows.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CncUtils.Model.FileNamimg.Providers;

namespace LanmeNo.CncWood.BuisnessLogic.Providers.Names
{
    public class NamePrefixesProviderCnc : INamePrefixesProvider
    {
        public List<INameProvider<Element>> Provide() => new List<INameProvider<Element>> { new ProjectNumberProvider() };
    }
}
