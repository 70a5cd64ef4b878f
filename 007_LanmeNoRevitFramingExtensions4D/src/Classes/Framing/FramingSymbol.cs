/*
 * A family symbol with its width (B) and height (H) as its type parameters give them.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing
{
    public class FramingSymbol : BHElement
    {
        public FramingSymbol(FamilySymbol symbol)
        {
            Symbol = symbol;
            if (symbol != null)
            {
                B = symbol.GetB();
                H = symbol.GetH();
            }
        }

        public FamilySymbol Symbol { get; }
    }
}
