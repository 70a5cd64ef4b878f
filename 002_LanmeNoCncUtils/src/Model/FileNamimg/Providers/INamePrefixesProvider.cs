/*
 * Gives the name prefixes a file name may start with: the name parts offered for choice in a
 * FileNamingConfiguration, each known by its Guid.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.CncUtils.Model.FileNamimg.Providers
{
    public interface INamePrefixesProvider
    {
        List<INameProvider<Element>> Provide();
    }
}
