using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.Extentions.BIDGUI.Forms.NamingConfiguration
{
    /// <summary>One part of a generated type name: the parameter's value between a prefix and a postfix.</summary>
    public class ParameterInfoRename
    {
        public string Prefix = "";
        public string Postfix = "";
        public ParameterInfo ParameterInfo;

        public ParameterInfoRename()
        {
        }

        public ParameterInfoRename(string prefix, string postfix, ParameterInfo parameterInfo)
        {
            Prefix = prefix;
            Postfix = postfix;
            ParameterInfo = parameterInfo;
        }
    }
}
