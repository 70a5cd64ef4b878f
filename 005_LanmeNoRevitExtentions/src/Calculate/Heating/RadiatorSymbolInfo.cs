using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Calculate.Heating
{
    /// <summary>A radiator type with its power and length, as read from its parameters, for picking a type.</summary>
    public class RadiatorSymbolInfo
    {
        public FamilySymbol symbol;
        public double Power;
        public double Length;

        public RadiatorSymbolInfo(FamilySymbol symbol, double power, double length)
        {
            this.symbol = symbol;
            Power = power;
            Length = length;
        }
    }
}
