/*
 * Builds and returns a result; covariant in the result type.
 */
namespace LanmeNo.Common.Infrastructure
{
    public interface IBuilder<out ResultT> 
    {
        ResultT Build();
    }
}
