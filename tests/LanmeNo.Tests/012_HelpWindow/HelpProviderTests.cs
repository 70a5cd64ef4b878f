/*
 * Tests the offline help window. It checks how the page source is picked from a help item list by
 * key, how image links are rewritten to downloaded local copies, and that the debouncer runs only
 * the latest of quick requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LanmeNo.HelpWindow.ToolTipModlessWindow;
using Xunit;

namespace LanmeNo.Tests.HelpWindow
{
    public class HelpProviderTests
    {
        /// <summary>
        /// Shared items: one has a null key, one is keyed to a control, and Key1 holds the content
        /// that a null key returns as the start page.
        /// </summary>
        private static readonly HelpItemsList Items = new HelpItemsList
        {
            Items = new List<HelpItem>
            {
                new HelpItem { Key = null, Content = "none" },
                new HelpItem { Key = "Walls_HeightBox", Content = "<p>height</p>" },
                new HelpItem { Key = "Key1", Content = "<p>start</p>" },
            }
        };

        [Fact]
        public void Offline_page_is_the_item_matching_the_key_ignoring_case_or_the_default_page()
        {
            var provider = new HelpProvider();

            // The key match ignores case, so WALLS_heightbox finds Walls_HeightBox, and the found
            // content is placed between the page top and bottom.
            Assert.Equal(HelpProvider.GetPageTop() + "<p>height</p>" + HelpProvider.GetPageBottom(),
                provider.GetHelpOfflinePageSource(Items, "WALLS_heightbox", "", ""));
            Assert.Contains("<p>start</p>", provider.GetHelpOfflinePageSource(Items, null, "", ""));
            // A key with no matching item falls back to the default page, which contains Welcome.
            Assert.Contains("Welcome", provider.GetHelpOfflinePageSource(Items, "Walls_Width", "", ""));
        }

        [Fact]
        public void Offline_page_for_an_unknown_key_is_the_default_page_wrapped_once()
        {
            // The output equals the default page content itself, so the fallback is not wrapped a
            // second time in the page top and bottom.
            Assert.Equal(HelpProvider.GetDefaultPageContent(""), new HelpProvider().GetHelpOfflinePageSource(Items, "Walls_Width", "", ""));
        }

        [Fact]
        public void Offline_images_are_downloaded_and_the_page_points_at_the_local_copies()
        {
            var source = Directory.CreateTempSubdirectory().FullName;
            var target = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(source, "pic.png"), "image");
            var url = new Uri(Path.Combine(source, "pic.png")).AbsoluteUri;
            var missing = new Uri(Path.Combine(source, "gone.png")).AbsoluteUri;

            // The existing picture is copied into target and its src is replaced by the local
            // path. The src of the file that doesn't exist is left exactly as it was.
            var page = new HelpProvider().ChangeToOfflineImages($"<img src=\"{url}\" /><img src=\"{missing}\" />", target);

            Assert.Equal($"<img src=\"{Path.Combine(target, "pic.png")}\" /><img src=\"{missing}\" />", page);
            Assert.Equal("image", File.ReadAllText(Path.Combine(target, "pic.png")));
        }

        [Fact]
        public void Debouncer_runs_only_the_last_request_and_none_after_cancel()
        {
            var debouncer = new Debouncer(1000);
            var ran = new List<string>();

            // The second request replaces the first before its delay ends, so only second runs.
            // Third is cancelled, and the sleep after Cancel shows it never runs.
            debouncer.Debounce(() => ran.Add("first"));
            debouncer.Debounce(() => ran.Add("second"));
            SpinWait.SpinUntil(() => ran.Count > 0, 10000);
            debouncer.Debounce(() => ran.Add("third"));
            debouncer.Cancel();
            Thread.Sleep(1500);

            Assert.Equal(["second"], ran);
        }
    }
}
