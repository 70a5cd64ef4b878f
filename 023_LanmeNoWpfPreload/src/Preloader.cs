/*
 * Creating and discarding one instance of each listed type makes the runtime load those types and
 * their assemblies before other code needs them.
 */
namespace LanmeNo.Wpf.Preload;

public static class Preloader
{
    /// <summary>
    /// No instance is kept; constructing each object is the only effect.
    /// </summary>
    public static void Load()
    {
        new Extensions.WpfStylesPreload();
        new Styles.WpfStylesPreload();
        new Controls.Preload();
        new Common.Preload();
        new Ac.WpfControls.IntegerUpDown();
        new TreeListViewControl.TreeListViewCustom.TextChangedBehavior();
        new HelpWindow.ToolTipModlessWindow.HelpItem();
        new Microsoft.Xaml.Behaviors.Media.PlaySoundAction();
    }
}
