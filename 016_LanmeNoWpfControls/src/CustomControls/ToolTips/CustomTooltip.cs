/*
 * The tooltip a command shows beside its name: a header in bold over its text. The dimensioning
 * tasks only carry it along; menus set it as an item's ToolTip.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Controls.CustomControls.ToolTips
{
    public class CustomTooltip : ToolTip
    {
        public CustomTooltip(string header, string text)
        {
            Header = header;
            Text = text;
            var panel = new StackPanel { MaxWidth = 400 };
            panel.Children.Add(new TextBlock { Text = header, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 0) });
            Content = panel;
        }

        public string Header { get; }

        public string Text { get; }
    }
}
