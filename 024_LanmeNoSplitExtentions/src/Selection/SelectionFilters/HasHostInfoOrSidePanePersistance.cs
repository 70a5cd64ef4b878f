/*
 * Filters picks of roof or floor hosts at two levels. AllowElement screens whole elements by a
 * list of excluded unique ids and by category. AllowReference resolves the picked reference to a
 * host object and planar face through RoofUtilities or FloorUtils, across the supplied documents
 * and the chosen layer. A host passes only if the host infos know it, either as a host or as a
 * created side panel, it is not excluded, and either the layer is Base or a face was found. Only
 * the full constructor lets references pass, since the others leave the host list and category
 * unset.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.HostModel;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance.Schemas;
using LanmeNo.Utilities.Extensions;
using LanmeNo.ElementUtils;

namespace LanmeNo.SplitExtentions.Selection.SelectionFilters
{
    public class HasHostInfoOrSidePanePersistance : ISelectionFilter
    {
        /// <summary>
        /// Unique ids that are rejected both as picked elements and as resolved hosts. The list
        /// starts empty, so the checks work when none are given.
        /// </summary>
        public List<string> ExcludedElementUids { get; set; } = new List<String>();

		private List<HostInfo> hostInfos;

		private List<Document> _docs;
		/// <summary>
		/// Layer passed to the face lookup. With Undifiend, a resolved host passes even without a face.
		/// </summary>
		public LayerType SelectionLayer = LayerType.Undifiend;
		/// <summary>
		/// Chooses which utility resolves references; any category other than roofs or floors
		/// resolves nothing, so references fail.
		/// </summary>
		private BuiltInCategory _category = BuiltInCategory.INVALID;

		public HasHostInfoOrSidePanePersistance()
        {

        }

        public HasHostInfoOrSidePanePersistance(List<Document> docs, LayerType selectionLayer)
        {
            _docs = docs;
            SelectionLayer = selectionLayer;
        }

        public HasHostInfoOrSidePanePersistance(List<Document> docs, LayerType selectionLayer, List<HostInfo> hostInfos, BuiltInCategory category, List<String> excludedElementUids) : this(docs, selectionLayer)
		{
			this.hostInfos = hostInfos;
			this._category = category;
            // A null list keeps the empty default, so the Any checks never see null.
            if(excludedElementUids != null)
            {
                this.ExcludedElementUids = excludedElementUids;
            }
		}

		public bool AllowElement(Element element)
        {
            if (element != null)
            {
                // Exclusion is checked before category, so an excluded element is refused even
                // when its category matches.
                if(ExcludedElementUids.Any(ex => ex == element.UniqueId ))
                {
                    return false;
                }
                if (element.Category == null)
                {
                    return false;
                }
                // Elements of this one fixed category id pass whatever the configured category is.
                if (element.Category.Id.IntOrLong() == -2001352L)
                {
                    return true;
                }
                // Otherwise the element's category id must equal the configured category's numeric
                // value.
                if (element.Category.Id.IntOrLong() != (int)_category)
                {
                    return false;
                }

                return true;
            }
            return false;
        }



        public bool AllowReference(Reference r, XYZ point)
        {
            bool res = false;
            try
            {
                if (r != null)
                {
                    Transform transform = null;
                    HostObject hO = null;
                    PlanarFace pf = null;

                    if (_category == BuiltInCategory.OST_Roofs)
                    {
                        pf = RoofUtilities.GetFaceAndRoofByReference(_docs, r, SelectionLayer, out hO, out transform);
                    }
                    else if (_category == BuiltInCategory.OST_Floors)
                    {
                        pf = FloorUtils.GetFaceAndFloorByReference(_docs, r, SelectionLayer, out hO, out transform);
                    }

                    // A resolved host is refused when its unique id matches neither a HostGuid nor
                    // any CreatedElementGUID of a side panel on any host side. When no host was
                    // resolved, every later check also fails and the result is false.
                    if (hO != null && !hostInfos.Any(x => x.HostGuid == hO.UniqueId) && !hostInfos.Any(hI => hI.HostSides.Any(hs => hs.SidePanels.Any(sp => sp.CreatedElementGUID == hO.UniqueId))))
                    {
                        return false;
                    }

                    if (hO != null && ExcludedElementUids.Any(ex => ex == hO.UniqueId))
                    {
                        return false;
                    }

                    // On the Undifiend layer a face is not needed; on any other layer the face lookup
                    // must also succeed.
                    if (hO != null && SelectionLayer == LayerType.Undifiend)
                    {
                        return true;
                    }

                    if (hO != null && pf != null)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as one from a lookup or from an unset host list, yields
                // false.
                return res;
            }

            return res;
        }
    }
}
