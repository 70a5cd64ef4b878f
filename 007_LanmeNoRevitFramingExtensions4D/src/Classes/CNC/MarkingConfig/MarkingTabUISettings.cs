/*
 * The visibility of the settings on a node's marking tabs, as the saw the export is made for has
 * them; everything is shown unless the saw's settings collapse it.
 */
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Holds one WPF Visibility value for each of 24 marking settings. Each starts as Visible, so a
    /// new instance shows every control until a caller assigns Hidden or Collapsed. The class has
    /// no logic and raises no change notifications, so its values should be set before a view binds
    /// to them.
    /// </summary>
    public class MarkingTabUISettings
    {
        /// <summary>
        /// Collapsed removes a control from the layout, so the settings below it move up; Hidden
        /// keeps its space empty.
        /// </summary>
        public Visibility ElementMarkingHeightOfTextVisible { get; set; } = Visibility.Visible;

        public Visibility ElementMarkingTextCrossMeasOffsetVisible { get; set; } = Visibility.Visible;

        public Visibility EnablePrintElementPositionMarkingVisible { get; set; } = Visibility.Visible;

        public Visibility IncludeRotatedPrintElementPositionVisible { get; set; } = Visibility.Visible;

        public Visibility IncludeWithCutEndsPrintElementPositionVisible { get; set; } = Visibility.Visible;

        public Visibility MarkingTextHorizontalBtlVisible { get; set; } = Visibility.Visible;

        public Visibility MarkingTextPositionVisible { get; set; } = Visibility.Visible;

        public Visibility MarkingTextSettingsVisible { get; set; } = Visibility.Visible;

        public Visibility MarkingTextSizeVisible { get; set; } = Visibility.Visible;

        public Visibility MarkingTextVerticalBtlVisible { get; set; } = Visibility.Visible;

        public Visibility MarkingTextYesNoBtlVisible { get; set; } = Visibility.Visible;

        public Visibility MoveOverlappingPositionMarksVisible { get; set; } = Visibility.Visible;

        public Visibility PositionElementMarkingHeightOfTextVisible { get; set; } = Visibility.Visible;

        /// <summary>
        /// The PositionElement values are set independently of the ElementMarking and MarkingText
        /// values, so hiding one of these text settings hides none of the others.
        /// </summary>
        public Visibility PositionElementMarkingTextSettingsVisible { get; set; } = Visibility.Visible;

        public Visibility PositionElementMarkingTextSizeVisible { get; set; } = Visibility.Visible;

        public Visibility PrintDetailPositionLinesVisible { get; set; } = Visibility.Visible;

        public Visibility PrintElementMarkMarkingVisible { get; set; } = Visibility.Visible;

        /// <summary>
        /// Nothing in this class links the group value to the position settings inside it, so a
        /// caller that hides the group must also set the member values if they are to match.
        /// </summary>
        public Visibility PrintElementPositionGroupVisible { get; set; } = Visibility.Visible;

        public Visibility PrintElementPositionMarkingVisible { get; set; } = Visibility.Visible;

        public Visibility PrintElementPositionSideLayoutMarkingVisible { get; set; } = Visibility.Visible;

        public Visibility PrintElementPositionVisible { get; set; } = Visibility.Visible;

        public Visibility PrintPartMarkMarkingVisible { get; set; } = Visibility.Visible;

        public Visibility ProjectLeftElementPositionSideLayoutMarkingVisible { get; set; } = Visibility.Visible;

        public Visibility ProjectRightElementPositionSideLayoutMarkingVisible { get; set; } = Visibility.Visible;
    }
}
