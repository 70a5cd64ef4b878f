/*
 * Pairs a naming part with the parameter it was built from and exposes the part's prefix and
 * suffix for editing in a list.
 */
using LanmeNo.Common.DTO;
using LanmeNo.BimCore.Models.Parameters;

namespace LanmeNo.BimCore.Models.NamingPartInfo;
public class NamingPartParamInfo
{
    public NamingPart Item { get; set; }
    public IParamInfo P { get; set; }
    //Свойства ниже необходимы для привязки к ItemsControl
    public string Prefix { 
        get => Item.Prefix;
        set => Item.Prefix = value; }
    public string Suffix { 
        get => Item.Suffix;
        set => Item.Suffix = value;
    }
    public NamingPartParamInfo() {}
    public NamingPartParamInfo(IParamInfo p)
    {
        // The part takes the parameter's Uid as its Guid and its NameSource as its Name.
        Item = new NamingPart() { Guid = p.Uid, Name = p.NameSource };
        P = p;
    }

    public override string ToString() => P?.NameSource;
}
