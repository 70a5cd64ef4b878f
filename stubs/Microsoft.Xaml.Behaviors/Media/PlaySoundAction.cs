// Stands in for Microsoft.Xaml.Behaviors.Media.PlaySoundAction: only created (to preload the library); plays nothing.
namespace Microsoft.Xaml.Behaviors.Media
{
    public class PlaySoundAction
    {
    }
}
