/*
 * Converts a TFrom to a TTo, contravariant in input and covariant in output.
 */
namespace LanmeNo.CncUtils.Royal_AMS_XL206
{
    public interface IConvertUnits<in TFrom,out TTo>
    {
        TTo Convert(TFrom from);
    }
}
