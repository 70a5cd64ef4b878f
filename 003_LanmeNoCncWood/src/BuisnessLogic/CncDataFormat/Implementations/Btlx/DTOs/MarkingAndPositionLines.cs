/*
 * Holds a position-line marking, its text mark and the MarkingInfo it came from. The mark can be
 * swapped later through SetMarTextType, and TextMoved is a free flag; the other two values are
 * fixed at construction.
 */
using LanmeNo.GeometryAnalyzer.Models;
using BTLxXml;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.DTOs
{
    public class MarkingAndPositionLines
    {
        public MarkingType PositionLines { get; private set; }
        public TextType Mark { get; private set; }
        public MarkingInfo Mi { get; private set; }
        public bool TextMoved { get; set; }
        public MarkingAndPositionLines(MarkingType positionLines,TextType mark, MarkingInfo mi)
        {
            PositionLines = positionLines;
            Mark = mark;
            Mi = mi;
        }

        public void SetMarTextType(TextType mark)
        {
            Mark = mark;
        }
    }
}
