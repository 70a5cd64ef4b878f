/*
 * Reads a parameter's BuiltInParameter and returns INVALID when the definition is not an
 * InternalDefinition or reading it throws.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.ExtensionMethods
{
    public static class ParameterExtensionMethods
    {
        public static BuiltInParameter GetBuiltInParameter(this Parameter p)
        {
            try
            {
                return (p.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
            }
            catch (Exception)
            {
            }
            return BuiltInParameter.INVALID;
        }
    }
}
