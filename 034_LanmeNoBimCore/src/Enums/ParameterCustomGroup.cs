/*
 * Parameter groups the add-in adds to Revit's own: parameters common to all elements, and the
 * parameters already selected.
 */
namespace LanmeNo.BimCore.Enums;

public enum ParameterCustomGroup
{
    Common,
    SelectedOnly,
}
