/*
 * Kind of a parameter descriptor: one read from the model, or one calculated by the add-in.
 */
namespace LanmeNo.BimCore.Enums;

public enum ParamInfoType
{
    Internal,
    Calculated,
}
