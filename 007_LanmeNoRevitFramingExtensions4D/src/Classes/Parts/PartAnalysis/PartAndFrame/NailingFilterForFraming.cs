/*
 * Decides which frame beams a sheathing part is nailed to by dropping beams that lie in other rows
 * of the frame's top and bottom profiles. A filter is built either from a frame, whose rows are
 * fetched with the document, or straight from row lists. FilterBeamsUnderPart then trims the
 * caller's list in place, first against the top rows and then against the bottom rows. Each row is
 * a tuple of an index and groups of beams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
	public class NailingFilterForFraming
	{
		private TotalFrame _closestFrameToSplitBy;

		private Document _doc;

		private List<Tuple<int, List<List<FamilyInstance>>>> _topBeamsInRows;

		private List<Tuple<int, List<List<FamilyInstance>>>> _botomBeamsInRows;

		private NailingFilterForFraming()
		{
		}

		private NailingFilterForFraming(TotalFrame closestFrameToSplitBy, Document doc, List<Tuple<int, List<List<FamilyInstance>>>> topBeamsInRows, List<Tuple<int, List<List<FamilyInstance>>>> botomBeamsInRows)
		{
			_closestFrameToSplitBy = closestFrameToSplitBy;
			_doc = doc;
			// A null list falls back to the frame's rows; with no frame as well, the list is empty
			// and that side's filtering does nothing.
			if (topBeamsInRows == null)
			{
				_topBeamsInRows = _closestFrameToSplitBy?.GetTopProfileBeamsInRows(_doc) ?? new List<Tuple<int, List<List<FamilyInstance>>>>();
			}
			else
			{
				_topBeamsInRows = topBeamsInRows;
			}
			if (botomBeamsInRows == null)
			{
				_botomBeamsInRows = _closestFrameToSplitBy?.GetBottomProfileBeamsInRows(_doc) ?? new List<Tuple<int, List<List<FamilyInstance>>>>();
			}
			else
			{
				_botomBeamsInRows = botomBeamsInRows;
			}
		}

		public static NailingFilterForFraming CreateForTotalFrame(TotalFrame totalFrame, Document doc)
		{
			return new NailingFilterForFraming(totalFrame, doc, null, null);
		}

		public static NailingFilterForFraming CreateByBeamsInRows(List<Tuple<int, List<List<FamilyInstance>>>> topBeamsInRows, List<Tuple<int, List<List<FamilyInstance>>>> botomBeamsInRows)
		{
			return new NailingFilterForFraming(null, null, topBeamsInRows, botomBeamsInRows);
		}

		/// <summary>
		/// Changes and returns the very list passed in; a beam found in no row is never removed.
		/// </summary>
		public List<FamilyInstance> FilterBeamsUnderPart(List<FamilyInstance> beamsUnderPart)
		{
			FilterBeamsInRowsMostOutside(beamsUnderPart, _topBeamsInRows);
			FilterBeamsInRowsMostOutside(beamsUnderPart, _botomBeamsInRows);
			return beamsUnderPart;
		}

		private void FilterBeamsInRowsMostOutside(List<FamilyInstance> beamsUnderPart, List<Tuple<int, List<List<FamilyInstance>>>> beamsInRows)
		{
			// Any exception is swallowed, so the list keeps whatever removals had already
			// happened.
			try
			{
				if (beamsInRows.IsEmpty())
				{
					return;
				}
				// For each beam under the part, finds the row holding a beam with the same Id and
				// yields that row once per such beam, so rows can repeat; source stays lazy over
				// beamsUnderPart.
				IEnumerable<Tuple<int, List<List<FamilyInstance>>>> source = from a in (from beam in beamsUnderPart select new
					{
						beam = beam,
						belongsToRow = beamsInRows.Find((Tuple<int, List<List<FamilyInstance>>> x) => x.Item2.Any((List<FamilyInstance> y) => y.Any((FamilyInstance z) => z.Id == beam.Id)))
					}).Where(a => a.belongsToRow != null)
					select new
					{
						a = a,
						Item = a.belongsToRow.Item1
					} into x
					select x.a.belongsToRow;
				// Beams are removed only when the part's beams span two or more distinct row
				// indices.
				if (source.DistinctByExt((Tuple<int, List<List<FamilyInstance>>> x) => x.Item1).Count() > 1)
				{
					// Descending order followed by LastOrDefault picks the smallest Item1 among
					// the rows found. Example: beam A in row 0, B in row 2, C in no row; index 0
					// is kept, row 2's beams are removed, and A and C remain.
					int highestIndex = (from x in source
						orderby x.Item1 descending
						select x).LastOrDefault().Item1;
					(from x in source
						where x.Item1 != highestIndex
						select x.Item2).SelectMany((List<List<FamilyInstance>> x) => x).ToList().ForEach(delegate(List<FamilyInstance> x)
					{
						// ToList has already collected the groups, so removing from beamsUnderPart
						// here cannot alter the lazy source mid-enumeration.
						beamsUnderPart.RemoveAll((FamilyInstance y) => x.Any((FamilyInstance z) => y.Id == z.Id));
					});
				}
			}
			catch
			{
			}
		}
	}
}
