/*
 * Groups the values that describe one text note (its element, text, widths, origins, alignment and
 * line layout) so they can be passed around together.
 */
using Autodesk.Revit.DB;

namespace  LanmeNo.ElementUtils.StorageClasses
{
	public class TextNoteData
	{
		public TextNote TextNoteElement;
		public string Text = string.Empty;
		public double Width;
		public double WidthFor2015;
		public XYZ Origin;
		public XYZ CenterOrigin;
		public TextAlignFlags AlignFlag = TextAlignFlags.TEF_ALIGN_RIGHT;
		public double IntendDistance;
		/// <summary>
		/// The constructor does not set this, so it stays 1 until a caller changes it.
		/// </summary>
		public int LinesCount = 1;
		public bool Rewraped = true;
		
		public TextNoteData(TextNote textNote, string text, double width, double widthFor2015, XYZ origin, XYZ centerOrigin, TextAlignFlags alignFlag, double intendDistance, bool rewraped)
		{
			TextNoteElement = textNote;
			Text = text;
			Width = width;
			WidthFor2015 = widthFor2015;
			Origin = origin;
			CenterOrigin = centerOrigin;
			AlignFlag = alignFlag;
			IntendDistance = intendDistance;
			Rewraped = rewraped;
		}
	}
}
