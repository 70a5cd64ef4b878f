/*
 * Tells whether a repository holds no usable configuration, so that the default ones are put in.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Repository.Configuration.Interfaces;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    public class GenericEmptyConfigsChecker<T> where T : class, IConfiguration
    {
        public bool IsEmpty(IEnumerable<T> configurations)
        {
            return configurations == null || !configurations.Any(config => !string.IsNullOrWhiteSpace(config?.GUID));
        }
    }
}
