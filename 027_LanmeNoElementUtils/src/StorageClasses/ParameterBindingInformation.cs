/*
 * Holds a Revit parameter Binding together with its Definition as a plain pair, set either through
 * the constructor or through the properties.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils.StorageClasses
{
    public class ParameterBindingInformation
    {
        public Binding BindingType { get; set; }
        public Definition DefinitionInfo { get; set; }
        public ParameterBindingInformation() { }
        public ParameterBindingInformation(Binding bindingType, Definition definitionInfo)
        {
            BindingType = bindingType;
            DefinitionInfo = definitionInfo;
        }
    }
}
