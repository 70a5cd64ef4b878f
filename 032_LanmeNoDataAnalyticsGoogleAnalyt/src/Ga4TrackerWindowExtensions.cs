/*
 * Lets a window attach the analytics tracking of its controls itself, as
 * Ga4TrackerHelper.AttachGATrakcingToWindow does for a window handed to it.
 */
using System.Windows;

namespace LanmeNo.DataAnalytics.GoogleAnalytics
{
    public static class Ga4TrackerWindowExtensions
    {
        public static void AttachGATrakcingToWindow(this Window window, bool addOwner = false)
        {
            Ga4TrackerHelper.AttachGATrakcingToWindow(window, addOwner);
        }
    }
}
