/*
 * Builds the repository manager of the BIM tree settings kept for a set of categories.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.Repository.Data.Factory.Interfaces;

namespace LanmeNo.BimTreeCore.Persistance
{
    public interface IBimTreeSettingRepositoryFactory : IFactory<RepositoryManager<BimTreeSettings>, List<BuiltInCategory>>
    {
    }
}
