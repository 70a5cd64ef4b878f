/*
 * Supplies member size data to a preview without consulting the document or any family: every
 * request gets back one shared dimension object.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Ac.Mui;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D
{
  /// <summary>
  /// Implements IFamilySymbolAndDimensionDataProvider, so code written against that interface can
  /// use it unchanged.
  /// </summary>
  public class VirtualFamilySymbolAndDimensionProvider : IFamilySymbolAndDimensionDataProvider
  {
    /// <summary>
    /// Built once per provider with B 5 and H 20, and the same instance is returned on every call,
    /// so a caller that changes it changes it for all later calls.
    /// </summary>
    private readonly FamilySymbolAndDimensionData _defaultSymbol = new FamilySymbolAndDimensionData()
    {
      B = 5,
      H = 20
    };

    /// <summary>
    /// All four arguments are ignored, including a null doc or zero layer widths; the result is
    /// always _defaultSymbol.
    /// </summary>
    public FamilySymbolAndDimensionData GetCustomItemSymbol(CustomJoinItemWithType groupItem, Document doc, double coreLayerWidth, double connectingLayerWidth)
    {
      return _defaultSymbol;
    }
  }
}
