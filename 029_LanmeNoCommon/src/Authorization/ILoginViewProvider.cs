/*
 * Single parameterless Provide method, with no input or result.
 */
namespace LanmeNo.Common.Authorization
{
    public interface ILoginViewProvider
    {
        void Provide();
    }
}
