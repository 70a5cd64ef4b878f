/*
 * Builds a result from the input it is given; the input is contravariant, the result covariant.
 */
namespace LanmeNo.Common.Infrastructure
{
    public interface IBuilder<in InputT, out ResultT>
    {
        ResultT Build(InputT input);
    }
}
