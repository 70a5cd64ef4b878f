/*
 * Gives the display name of a BTL cut-type code (such as "1-010"), as written after PROCESSKEY.
 */
namespace LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btl.CutNamings
{
    public interface ICutTypeNameByCodeProvider
    {
        string Provide(string code);
    }
}
