/*
 * Keys a wrapped element by the link it is seen through and by its category, family, assembly and
 * group (ElementCategoryFamilyAssemblyGroupKeyProvider), so one element of each kind per document
 * stands for the others.
 */
using LanmeNo.BimCore.Models.BimElement;

namespace LanmeNo.BimCore.Services.ElementIdProviders
{
    public class CategoryFamilyAssemblyGroupGuidProvider : IIBimElementUniqueGuidProvider
    {
        private readonly ElementCategoryFamilyAssemblyGroupKeyProvider _keyProvider = new ElementCategoryFamilyAssemblyGroupKeyProvider();

        public string Provide(IBimElement item) => $"{item.DocInst?.UniqueId}-{_keyProvider.Provide(item.E)}";
    }
}
