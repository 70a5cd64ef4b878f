/*
 * Options for total dimensions: which directions to measure, which side each total sits on, the
 * dimension display type, and text notes. By default horizontal and vertical totals are on and
 * diagonal totals are off; horizontal totals go on top and vertical totals on the right.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Common.Model;
using LanmeNo.WorkshopDrawings.TextNote;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
	public class TotalMeasureDetails
	{
		public TotalMeasureDetails()
		{
			HorizontalTotalDimensionSide = VerticalDirection.Top;
			VerticalTotalDimensionSide = HorizontalDirection.Right;
			VerticalDimensionType = new DisplayModel();
			MeasureVerticalTotal = true;
			MeasureHorizontalTotal = true;
			HorizontalTextNote = new TextNoteText();
			VerticalTextNote = new TextNoteText();
		}

		public bool MeasureVerticalTotal { get; set; }
		public bool MeasureHorizontalTotal { get; set; }

		public bool MeasureDiagonalTotal { get; set; }

		public bool MeasureElementsFromLinkedModels { get; set; }
		public bool MoveOutIntersectedDimensionText { get; set; }

		public VerticalDirection HorizontalTotalDimensionSide { get; set; }
		public HorizontalDirection VerticalTotalDimensionSide { get; set; }
		
		/// <summary>
		/// The horizontal and diagonal types are the vertical one, so setting VerticalDimensionType
		/// changes all three.
		/// </summary>
		public DisplayModel HorizontalDimensionType => VerticalDimensionType; 
		public DisplayModel VerticalDimensionType { get; set; } 
		public DisplayModel DiagonalDimensionType => VerticalDimensionType;

		public TextNoteText HorizontalTextNote { get; set; }
		public TextNoteText VerticalTextNote { get; set; }
	}
}
