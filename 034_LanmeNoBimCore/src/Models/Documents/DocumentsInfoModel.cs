/*
 * Holds the available and selected document lists for a choice in the interface, and can drop
 * linked documents when either list is read.
 */
using LanmeNo.BimCore.Models.Categories;
using LanmeNo.CollectionExtensions;

using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimCore.Models.Documents;
public class DocumentsInfoModel
{
    /// <summary>
    /// Both lists start empty rather than null.
    /// </summary>
    private IEnumerable<ElementExtentions.DocumentInfo> _available = Enumerable.Empty<ElementExtentions.DocumentInfo>();
    private IEnumerable<ElementExtentions.DocumentInfo> _selected = Enumerable.Empty < ElementExtentions.DocumentInfo>();
    /// <summary>
    /// Stores the given sequence reference as is and returns this, so the setters can be chained.
    /// </summary>
    public DocumentsInfoModel SetAvailable(IEnumerable<ElementExtentions.DocumentInfo> categories)
    {
        _available = categories;
        return this;
    }

    public DocumentsInfoModel SetSelected(IEnumerable<ElementExtentions.DocumentInfo> categories)
    {
        _selected = categories;
        return this;
    }

    /// <summary>
    /// With includeLinks false, only entries without a LinkDocInst remain; a null list stays null.
    /// </summary>
    public IEnumerable<ElementExtentions.DocumentInfo> GetAvailable(bool includeLinks) 
        => includeLinks ? _available : _available?.FindAllExt(x => x.LinkDocInst == null);

    public IEnumerable<ElementExtentions.DocumentInfo> GetSelected(bool includeLinks)
        => includeLinks ? _selected : _selected?.FindAllExt(x => x.LinkDocInst == null);
}
