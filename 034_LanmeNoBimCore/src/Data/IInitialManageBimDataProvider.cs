/*
 * Decides what a BIM tree of a document starts with; null when the user cancels.
 */
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Data
{
    public interface IInitialManageBimDataProvider
    {
        ElementsAndCategories Provide(DocumentContainer item);
    }
}
