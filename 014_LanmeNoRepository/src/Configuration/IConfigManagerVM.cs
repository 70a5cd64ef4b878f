/*
 * Contract with a getter returning T and a save-and-set-default call returning a bool.
 */
using LanmeNo.Repository.Configuration.Interfaces;

namespace LanmeNo.Repository.Configuration
{
    public interface IConfigManagerVM<T>
    {
        T GetCurentConfigVM();
        bool SaveAndSetDefaultConfig();
    }
}
