/*
 * Deletes frame studs whose boxes intersect beams of any additional vertical block. Resolve
 * returns at once when the frame has no blocks. Otherwise it builds limiting boxes once for
 * trimmer, wall-end, vertical additional-element, ridge and vertical studs, then tests every beam
 * of every block against them. Every member of each box that a beam intersects is deleted by
 * unique id, because the predicate accepts every id.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
	public class VerticalBlockIntersectsFrameElementResolver
	{
		private readonly TotalFrame _frame;
		private readonly Document _doc;

		private List<OrientedBoundingBoxFromElements> _elementBoxes;
		private ElementIntersectsBoundingBoxResolveType _resolveType;

		public VerticalBlockIntersectsFrameElementResolver(TotalFrame frame, Document doc)
		{
			_doc = doc;
			_frame = frame;
		}

		public void Resolve()
		{
			// The != true test treats a null manager, a null list and an empty list alike as
			// nothing to do.
			if (_frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks?.Any() != true)
				return;

			// _elementBoxes must be filled before the loop, because DeleteIntersectingElements
			// reads it for every beam.
			InitIntersectingElements();
			foreach (var block in _frame.AdditionalElementsManager.AdditionalVerticalBlocksManager.Blocks)
			{
				var beams = block.CreatedSegment?.GetAllBeams(_doc);
				var isElementAllowedToDelete = new System.Predicate<string>(elementUid =>
				{
					return true;
				});
				beams?.ForEach(blockBeam => DeleteIntersectingElements(blockBeam, isElementAllowedToDelete));
			}
		}

		private void InitIntersectingElements()
		{
			_elementBoxes = LimiitingFrameBoxesUtils.GetBoxes(_frame, _doc, GetStudTypesToDeleteIfIntersected());
		}

		private static List<StudType> GetStudTypesToDeleteIfIntersected()
		{
			return new List<StudType>
			{
				StudType.TrimmerStud,
				StudType.WallEndStud,
				StudType.VerAdditionalElementStud,
				StudType.RidgeStud,
				StudType.VerticalStud,
			};
		}

		private void DeleteIntersectingElements(FamilyInstance beam, System.Predicate<string> iselementAllowedToDelete)
		{
			var intersectingBoxes = _elementBoxes.FindAll(protectionBox => protectionBox.IsIntersecting(beam, true));
			if (intersectingBoxes.Any())
			{
				foreach (var intersectingBox in intersectingBoxes)
				{
					foreach (var orientedXyzBox in intersectingBox.members)
					{
						if (iselementAllowedToDelete(orientedXyzBox.ElemenUid))
						{
							DocumentUtils.DeleteElement(_doc, orientedXyzBox.ElemenUid);
						}
					}
				}
			}
		}
	}
}
