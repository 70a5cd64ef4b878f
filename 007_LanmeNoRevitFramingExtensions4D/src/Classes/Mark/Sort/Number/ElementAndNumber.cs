using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;

/// <summary>A framing member and the sequence number given to it, as a number and as its text.</summary>
public class ElementAndNumber
{
    public Element Element;

    public int NumberInt;

    public string Number;

    public ElementAndNumber(Element element, int number)
    {
        Element = element;
        NumberInt = number;
        Number = number.ToString();
    }
}
