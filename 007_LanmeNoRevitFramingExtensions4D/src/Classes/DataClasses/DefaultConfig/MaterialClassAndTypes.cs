/*
 * Pairs one Revit structural material class with a list of family symbols and keeps the enum's
 * name as text beside it. All three values are plain read-write state with no checks.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
  public class MaterialClassAndTypes
  {
    private StructuralMaterialType _materialClass;
    private string _materialClassName;
    private List<FamilySymbol> _materialTypes;

    public MaterialClassAndTypes(StructuralMaterialType materialClass,
      List<FamilySymbol> types)
    {
      _materialClass = materialClass;
      // The name is taken only once here, so assigning MaterialClass later leaves
      // MaterialClassName unchanged. A value outside the enum yields null.
      _materialClassName = System.Enum.GetName(typeof(StructuralMaterialType), materialClass);
      _materialTypes = types;
    }

    public StructuralMaterialType MaterialClass
    {
      get => _materialClass;
      set
      {
        _materialClass = value;
      }
    }

    public string MaterialClassName
    {
      get => _materialClassName;
      set
      {
        _materialClassName = value;
      }
    }

    public List<FamilySymbol> MaterialTypes
    {
      get => _materialTypes;
      set
      {
        _materialTypes = value;
      }
    }
  }
}
