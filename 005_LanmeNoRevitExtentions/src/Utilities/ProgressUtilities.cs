/*
 * Wraps every call to the shared progress window in static helpers that swallow its exceptions, so
 * callers can report progress without guarding each call. The Show and ShowProgress entry points
 * open the window with a caption, which is either given directly or looked up from a message code.
 * The setters then change the status, comment, counter, percentage or marquee mode, but only while
 * the window is shown and AllowProgressChange is true. The ShowProgress variants hide an open
 * window first, so the next one starts with the new caption and reset choice.
 */
#define DESKTOP
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Ac.Mui;
using LanmeNo.ProgressBar;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.Extentions.Utilities;

public class ProgressUtilities
{
    /// <summary>
    /// Shared gate for the update methods, which skip their work while it is false unless a force
    /// flag is passed. The methods here only ever set it to true, when a new progress session
    /// starts.
    /// </summary>
    public static bool AllowProgressChange = true;

    /// <summary>
    /// Conditional means a call to this method is compiled only where the calling code defines
    /// DESKTOP. The #define above covers the calls made inside this file, such as ShowProgress
    /// calling Hide.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void Show()
    {
        try
        {
            // An already open window is left as it is, so a second Show neither resets nor
            // retitles it.
            if (!Progress.IsShown)
            {
                Progress.Show();
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Инициализирует прогресс бар, отображая кастомный текст прогресса.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void Show(string title, bool reset)
    {
        try
        {
            if (!Progress.IsShown)
            {
                Progress.Show(title, reset);
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Инициализирует прогресс бар, отображая кастомный текст прогресса и комментарий.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void Show(string title, string comment)
    {
        try
        {
            if (!Progress.IsShown)
            {
                Progress.Show(title, true);
                // The comment is set only when this call opens the window; if the window is
                // already shown, it keeps its old comment.
                Progress.SetComment(comment);
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Инициализирует прогресс бар, отображая кастомный текст прогресса и комментарий.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void Show(string title, string comment,IWin32Window parentWinHandle)
    {
        try
        {
            if (!Progress.IsShown)
            {
                Progress.Show(title, true, parentWinHandle);
                Progress.SetComment(comment);
            }
        }
        catch (Exception)
        {

        }
    }
    
    [Conditional("DESKTOP")]
    public static void Show(string statusText)
    {
        // Re-enables updates even if a caller had turned them off, because this starts a new
        // progress session.
        AllowProgressChange = true;

        // The hide runs in its own try so that a failure here still lets the window be reopened
        // below.
        try
        {
            Progress.Hide();
        }
        catch
        {

        }
        try
        {
            // The title comes from the component display name, the given text goes into the status
            // area, and reset is always true.
            Progress.Show(AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), true);
            Progress.SetStatus(statusText);
        }
        catch (Exception)
        {
            
        }
    }
    
    [Conditional("DESKTOP")]
    public static void ShowByCode(string statusTextCode)
    {
        AllowProgressChange = true;

        try
        {
            // The text is looked up through TranslationUtilities, while the other *ByMlCode
            // methods use Localization.GetString.
            Show(TranslationUtilities.GetMessageText(statusTextCode));
        }
        catch (Exception)
        {
        }
    }

    [Conditional("DESKTOP")]
    public static void SetProgressMargue(bool hideCancelButton = true, bool resetComment = true)
    {
        try
        {
            // Marquee mode, the comment reset and hiding the cancel button all happen only for a
            // shown window whose updates are allowed.
            if (Progress.IsShown&&AllowProgressChange)
            {
                Progress.ProgressMargue();
                if (resetComment)
                {
                    // An empty string clears any comment left over from the previous step.
                    Progress.SetComment("");
                }

                if (hideCancelButton)
                {
                    Progress.HideCancelButton();
                }
            }
        }
        catch (Exception)
        {

        }
    }
    
    [Conditional("DESKTOP")]
    public static void ProgressMargue()
    {
        try
        {
            if (Progress.IsShown && AllowProgressChange)
            {
                Progress.ProgressMargue();
            }
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Отображает окно Progress и выводит заданный прогресс.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void ShowProgress(string caption, bool reset, bool showCancel = false)
    {
        try
        {
            AllowProgressChange = true;
            if (Progress.IsShown)
            {
                // Closes the current window so the following Show applies the new caption and
                // reset flag.
                Hide();
            }

            Progress.Show(caption, reset);
            if (showCancel)
            {
                Progress.ShowCancelButton();
            }
        }
        catch
        {
        }
    }
    
    /// <summary>
    /// Отображает окно Progress и выводит заданный прогресс.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void ShowProgress(bool reset)
    {
        try
        {
            if (!Progress.IsShown)
            {
                Progress.Show(reset);
            }
        }
        catch
        {

        }
    }

    [Conditional("DESKTOP")]
    public static void ShowProgressByMlCode(string mlCode, bool reset, bool showCancel = false)
    {
        try
        {
            AllowProgressChange = true;
            ShowProgress(Localization.GetString(mlCode), reset, showCancel);
        }
        catch
        {
        }
    }
    
    [Conditional("DESKTOP")]
    public static void ShowProgressMargue(string caption, bool reset, bool showCancel = false)
    {
        try
        {
            AllowProgressChange = true;
            ShowProgress(caption, reset, showCancel);
            // Switches to marquee mode after the window is shown; this call skips the
            // AllowProgressChange check the setters use.
            Progress.ProgressMargue();
        }
        catch
        {

        }
    }

    [Conditional("DESKTOP")]
    public static void ShowProgressByMlCodeMargue(string mlCode, bool reset, bool showCancel = false)
    {
        try
        {
            AllowProgressChange = true;
            ShowProgressMargue(Localization.GetString(mlCode), reset, showCancel);
        }
        catch
        {
        }
    }

    [Conditional("DESKTOP")]
    public static void ShowProgressWithInit(string caption, int maximumValue, bool reset, bool showCancel = false)
    {
        try
        {
            AllowProgressChange = true;
            ShowProgress(caption, reset, showCancel);
            // Sets the counter maximum right after showing, so IncrementProgressCounter steps
            // toward this value.
            Progress.ProgressInit(maximumValue);
        }
        catch
        {

        }
    }

    [Conditional("DESKTOP")]
    public static void ShowProgressWithInitByMlCode(string mlCode, int maximumValue, bool reset, bool showCancel = false)
    {
        try
        {
            AllowProgressChange = true;
            ShowProgressWithInit(Localization.GetString(mlCode), maximumValue, reset, showCancel);
        }
        catch
        {

        }
    }

    /// <summary>
    /// Выводит следующее значение счетчика.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void IncrementProgressCounter(bool forceIncrement = false)
    {
        try
        {
            // Because | binds tighter than &&, this reads IsShown && (AllowProgressChange |
            // forceIncrement). Force bypasses only the flag, never the IsShown check.
            if (Progress.IsShown && AllowProgressChange|forceIncrement)
            {
                Progress.ProgressNext();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Выполнялось ли заврешение операции принудительно
    /// </summary>
    public static bool WasTerminatedByUser()
    {
        // Stays false when no window is shown or the query throws, so a closed window always reads
        // as not cancelled.
        var result = false;
        try
        {
            if (Progress.IsShown)
            {
                result = Progress.WasTerminatedByUser;
            }
        }
        catch
        {
        }

        return result;
    }
    
    [Conditional("DESKTOP")]
    public static void SetStatusByMLCode(string mlCode)
    {
        try
        {
            if (Progress.IsShown && AllowProgressChange)
            {
                Progress.SetStatus(Localization.GetString(mlCode));
            }
        }
        catch
        {
        }
    }

    [Conditional("DESKTOP")]
    public static void SetTitle(string title)
    {
        try
        {
            if (Progress.IsShown && AllowProgressChange)
            {
                Progress.SetTitle(title);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Выводит информацию в области Status.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void SetStatus(string message)
    {
        try
        {
            if (Progress.IsShown&&AllowProgressChange)
            {
                Progress.SetStatus(message);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Выводит информацию в области Comment.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void SetComment(string message, bool forceSetComment = false, bool isCodeStringKey = false)
    {
        try
        {
            if (Progress.IsShown && AllowProgressChange|forceSetComment)
            {
                Progress.SetComment(isCodeStringKey ? Localization.GetString(message) : message);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Выводит информацию в области Percentage.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void SetPercentage(int current, int total)
    {
        try
        {
            if (Progress.IsShown && AllowProgressChange)
            {
                // The window itself turns the two numbers into a percentage; for example, 25 of
                // 200 is passed as given.
                Progress.SetProgressPercentage(current, total);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Выводит информацию в области Percentage.
    /// </summary>
    [Conditional("DESKTOP")]
    public static void SetPercentage(string progress)
    {
        try
        {
            if (Progress.IsShown && AllowProgressChange)
            {
                Progress.SetProgressPercentage(progress);
            }
        }
        catch
        {
        }
    }

    [Conditional("DESKTOP")]
    public static void SetCommentByMLCode(string mlCode, bool forceSetComment = false)
    {
        try
        {
            if (Progress.IsShown && AllowProgressChange|forceSetComment)
            {
                Progress.SetComment(Localization.GetString(mlCode));
            }
        }
        catch
        {
        }
    }

    [Conditional("DESKTOP")]
    public static void BringToFront()
    {
        try
        {
            // The call is made only while IsVisible reports false.
            if (!Progress.IsVisible)
            {
                Progress.BringToFront();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Закрывает окно
    /// </summary>
    [Conditional("DESKTOP")]
    public static void Hide(bool destroy)
    {
        try
        {
            if (Progress.IsShown)
            {
                Progress.Hide(destroy);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Закрывает окно
    /// </summary>
    [Conditional("DESKTOP")]
    public static void Hide()
    {
        try
        {
            if (Progress.IsShown)
            {
                Progress.Hide();
            }
        }
        catch
        {
        }
    }

    [Conditional("DESKTOP")]
    public static void InitCounter(int maxCount, bool forceInit = false)
    {
        // Unlike the other helpers, this one has no try, so exceptions from Progress reach the
        // caller. Force works the same way as in IncrementProgressCounter.
        if (Progress.IsShown && AllowProgressChange|forceInit)
        {
            Progress.ProgressInit(maxCount);
        }
    }

    /// <summary>
    /// This method and WasTerminatedByUser carry no Conditional attribute, because a conditional
    /// method must return void.
    /// </summary>
    public static bool IsShown()
    {
        try
        {
            return Progress.IsShown;
        }
        catch
        {

        }

        return false;
    }
    
    [Conditional("DESKTOP")]
    public static void HideCancel()
    {
        try
        {
            // Unlike SetProgressMargue, this runs without checking IsShown or AllowProgressChange.
            Progress.HideCancelButton();
        }
        catch
        {
        }
    }
    
    [Conditional("DESKTOP")]
    public static void ShowCancelButton()
    {
        try
        {
            Progress.ShowCancelButton();
        }
        catch
        {
        }
    }

}
