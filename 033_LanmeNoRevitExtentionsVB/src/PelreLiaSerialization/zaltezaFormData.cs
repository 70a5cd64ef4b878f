/*
 * Captures a Windows Forms window's position and size, the splitter distance of its first direct
 * SplitContainer, and the settings dictionary of forms that implement ISettingsProvider. SetData
 * pushes these values back onto a form after clamping the position to the primary screen.
 */
using System.Drawing;
using System.Windows.Forms;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;

public class zaltezaFormData
{
    public int X;
    public int Y;
    public int Height;
    public int Width;
    public int SplitterDistance;
    public SerializableDictionary<string, object> FormSpecificSettings;

    public zaltezaFormData() { }

    public zaltezaFormData(Form form)
    {
        X = form.Location.X;
        Y = form.Location.Y;
        Height = form.Height;
        Width = form.Width;
        var splitter = GetSplitter(form);
        if (splitter is not null)
        {
            SplitterDistance = splitter.SplitterDistance;
        }

        if (form is ISettingsProvider settingsProvider)
        {
            FormSpecificSettings = settingsProvider.Settings;
        }
    }
    
    /// <summary>
    /// Searches only the form's direct child controls, so a SplitContainer nested inside another
    /// control is not found.
    /// </summary>
    private SplitContainer GetSplitter(Form form)
    {
        foreach (Control control in form.Controls)
        {
            if (control is SplitContainer splitContainer)
            {
                return splitContainer;
            }
        }
        return null;
    }

    public void SetData(Form form)
    {
        // Negative coordinates first go to zero, then a window past the right or bottom edge is
        // moved back. For example, X 1800 with Width 400 on a 1920-wide screen gives X 1520. A
        // window wider than the screen ends up with a negative X.
        if (X < 0)
        {
            X = 0;
        }
        if (Y < 0)
        {
            Y = 0;
        }
        int screenWidth = Screen.PrimaryScreen.Bounds.Width;
        int screenHeight = Screen.PrimaryScreen.Bounds.Height;
        if (checked(X + Width) > screenWidth)
        {
            X = checked(screenWidth - Width);
        }
        if (checked(Y + Height) > screenHeight)
        {
            Y = checked(screenHeight - Height);
        }
        form.Location = new Point(X, Y);
        form.Size = new Size(Width, Height);
        SplitContainer splitter = GetSplitter(form);
        // A stored distance of zero, as from a form captured without a splitter, leaves the
        // current splitter position unchanged.
        if (splitter is not null && SplitterDistance > 0)
        {
            splitter.SplitterDistance = SplitterDistance;
        }
        if (form is ISettingsProvider settingsProvider)
        {
            settingsProvider.Settings = FormSpecificSettings;
        }
    }
}
