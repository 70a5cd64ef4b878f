/*
 * Animates its own Width or Height between zero and a measured open size whenever IsOpen changes.
 * The change callback picks OpenContainer or CloseContainer. Opening measures Content, falls back
 * to a fixed size when there is no content or the measured size is not positive, caps the result
 * by an optional maximum, and animates to it over OpenCloseDuration. The animation holds its end
 * value, so the animated dimension overrides any local Width or Height until the next animation
 * replaces it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using LanmeNo.Wpf.Styles.Utilities;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class SlideOutContentControl : Control
{
    #region Variables

    public static readonly DependencyProperty IsHorizontalProperty;
    public static readonly DependencyProperty IsOpenProperty;
    public static readonly DependencyProperty OpenCloseDurationProperty;
    public static readonly DependencyProperty FallbackOpenWidthProperty;
    public static readonly DependencyProperty FallbackOpenHeightProperty;
    public static readonly DependencyProperty MaxOpenWidthProperty;
    public static readonly DependencyProperty MaxOpenHeightProperty;
    public static readonly DependencyProperty ContentProperty;
    #endregion
    #region Properties

    /// <summary>
    /// True animates Height and uses FallbackOpenHeight and MaxOpenHeight; false animates Width and
    /// uses the width counterparts.
    /// </summary>
    public bool IsHorizontal
    {
        get => (bool)GetValue(IsHorizontalProperty);
        set => SetValue(IsHorizontalProperty, value);
    }

    /// <summary>
    /// The change callback starts the open or close animation. It fires only on an actual value
    /// change, so assigning the current value does nothing.
    /// </summary>
    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    /// <summary>
    /// The default, Automatic, resolves to one second for a DoubleAnimation.
    /// </summary>
    public Duration OpenCloseDuration
    {
        get => (Duration)GetValue(OpenCloseDurationProperty);
        set => SetValue(OpenCloseDurationProperty, value);
    }

    /// <summary>
    /// Open size used when Content is null or its measured size is not more than zero.
    /// </summary>
    public double FallbackOpenWidth
    {
        get => (double)GetValue(FallbackOpenWidthProperty);
        set => SetValue(FallbackOpenWidthProperty, value);
    }

    public double FallbackOpenHeight
    {
        get => (double)GetValue(FallbackOpenHeightProperty);
        set => SetValue(FallbackOpenHeightProperty, value);
    }

    /// <summary>
    /// The default of 0 means no cap; only a positive value limits the open size.
    /// </summary>
    public double MaxOpenWidth
    {
        get => (double)GetValue(MaxOpenWidthProperty);
        set => SetValue(MaxOpenWidthProperty, value);
    }

    public double MaxOpenHeight
    {
        get => (double)GetValue(MaxOpenHeightProperty);
        set => SetValue(MaxOpenHeightProperty, value);
    }

    /// <summary>
    /// Measured to size the open state; this class does not add it to its visual tree itself.
    /// </summary>
    public FrameworkElement Content
    {
        get => (FrameworkElement)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    #endregion

    #region Constructors

    static SlideOutContentControl()
    {
        IsHorizontalProperty =
            DependencyProperty.Register("IsHorizontal", typeof(bool), typeof(SlideOutContentControl),
                new PropertyMetadata(false));

        IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(SlideOutContentControl),
                new PropertyMetadata(false,
                    OnIsOpenPropertyChanged));

        OpenCloseDurationProperty =
            DependencyProperty.Register("OpenCloseDuration", typeof(Duration), typeof(SlideOutContentControl),
                new PropertyMetadata(Duration.Automatic));

        FallbackOpenWidthProperty =
            DependencyProperty.Register("FallbackOpenWidth", typeof(double), typeof(SlideOutContentControl),
                new PropertyMetadata(100.0));

        FallbackOpenHeightProperty =
            DependencyProperty.Register("FallbackOpenHeight", typeof(double), typeof(SlideOutContentControl),
                new PropertyMetadata(100.0));

        MaxOpenWidthProperty =
            DependencyProperty.Register("MaxOpenWidth", typeof(double), typeof(SlideOutContentControl),
                new PropertyMetadata(0.0));

        MaxOpenHeightProperty =
            DependencyProperty.Register("MaxOpenHeight", typeof(double), typeof(SlideOutContentControl),
                new PropertyMetadata(0.0));

        ContentProperty =
            DependencyProperty.Register("Content", typeof(FrameworkElement), typeof(SlideOutContentControl),
                new PropertyMetadata(null));

        DefaultStyleKeyProperty.OverrideMetadata(typeof(SlideOutContentControl), new FrameworkPropertyMetadata(typeof(SlideOutContentControl)));
    }
    #endregion

    #region Events

    private static void OnIsOpenPropertyChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        if(d is SlideOutContentControl soc)
            soc.OnIsOpenPropertyChanged();
    }
    #endregion

    #region Methodes

    private void OnIsOpenPropertyChanged()
    {
        if(IsOpen)
            OpenContainer();
        else
            CloseContainer();
    }
    private void OpenContainer()
    {
        // No From value is set, so the animation starts at the current Width or Height, and
        // reversing midway continues from wherever the panel is.
        DoubleAnimation animation = new(GetDesiredContentDimension(), OpenCloseDuration);

        if(IsHorizontal)
            BeginAnimation(HeightProperty, animation);
        else
            BeginAnimation(WidthProperty, animation);
    }
    /// <summary>
    /// Example with IsHorizontal true and content that wants 240 in height: MaxOpenHeight 0 returns
    /// 240, and MaxOpenHeight 150 returns 150. If the content wants 0, the method returns
    /// FallbackOpenHeight, which is 100 by default.
    /// </summary>
    private double GetDesiredContentDimension()
    {
        if(Content == null)
        {
            return IsHorizontal
                ? FallbackOpenHeight
                : FallbackOpenWidth;
        }

        // The available size is the control's own MaxWidth and MaxHeight, not the MaxOpen limits.
        // These default to infinity, so the content reports its unconstrained size unless they are
        // set.
        Content.Measure(new Size(MaxWidth, MaxHeight));

        double dimension = IsHorizontal
            ? Content.DesiredSize.Height
            : Content.DesiredSize.Width;


        dimension = NumericUtilities.IsMoreAndNotEqual(dimension, 0)
            ? dimension
            : IsHorizontal ? FallbackOpenHeight : FallbackOpenWidth;


        // The cap applies only on the animated axis, and only when the maximum is positive and
        // smaller than the measured size.
        if(IsHorizontal && NumericUtilities.IsMoreAndNotEqual(MaxOpenHeight, 0) &&
            NumericUtilities.IsMoreAndNotEqual(dimension, MaxOpenHeight))
            dimension = MaxOpenHeight;
        else if(!IsHorizontal && NumericUtilities.IsMoreAndNotEqual(MaxOpenWidth, 0) && NumericUtilities.IsMoreAndNotEqual(dimension, MaxOpenWidth))
            dimension = MaxOpenWidth;

        return dimension;
    }
    private void CloseContainer()
    {
        // Animates to zero from the current size; the held end value keeps the panel collapsed
        // until it is opened again.
        DoubleAnimation animation = new(0, OpenCloseDuration);

        if(IsHorizontal)
            BeginAnimation(HeightProperty, animation);
        else
            BeginAnimation(WidthProperty, animation);
    }
    #endregion
}
