/*
 * Tests the program at two levels: in process, on the shared Ui fixture's UI thread and home form,
 * and as a separate mono process on its own Xvfb screen whose web requests go through a Proxy. The
 * in-process tests find private controls by field name, tap them, open and close the dialogs they
 * raise, and check what the form and DeviceInfo report. The process tests drive the real window
 * with xdotool and wmctrl, holding chosen requests at the proxy, then check that the program
 * either exits with code zero or keeps running, and that its standard error stays empty.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using SmartDevice;
using Xunit;

namespace NorvaLia.WM6.Tests
{
    /// <summary>
    /// xUnit gives every test in the "ui" collection the same Ui instance and runs them one at a
    /// time, so all of these tests share one home form.
    /// </summary>
    [Collection("ui")]
    public class StartTests
    {
        private readonly Ui ui;

        /// <summary>
        /// xUnit passes in the collection's Ui fixture.
        /// </summary>
        public StartTests(Ui ui)
        {
            this.ui = ui;
        }

        [Fact]
        public void HomeScreenShowsHeaderSearchBoxButtonsAndTabs()
        {
            // Home builds and shows the form only on the first call, so later tests see whatever
            // earlier ones left on it.
            HomeForm home = ui.Home();
            ui.Run(() =>
            {
                Assert.True(home.Visible);
                Assert.NotNull(Ui.Field<PictureBox>(home, "pictureBox1").Image);
                Assert.True(Ui.Field<TextBox>(home, "textBox_searchFor").Visible);
                // All searches nested containers recursively, so buttons inside tab pages are
                // counted too.
                var buttons = Ui.All<ButtonUserControl>(home);
                Assert.Equal(9, buttons.Count);
                Assert.All(buttons, b => Assert.NotNull(b.Pic.Image));
                Assert.Equal(new[] { "首页", "物流", "收藏" }, Ui.All<TabPage>(home).Select(p => p.Text));
            });
        }

        [Fact]
        public void SearchAsksForTextWhenTheBoxIsEmptyAndOpensTheWebViewWithText()
        {
            HomeForm home = ui.Home();
            TextBox box = Ui.Field<TextBox>(home, "textBox_searchFor");
            PictureBox search = Ui.Field<ButtonUserControl>(home, "BUC_search").Pic;
            // TapToDialog returns the dialog already closed, but its fields can still be read.
            Form message = ui.TapToDialog(search);
            Assert.Equal("请在输入框输入搜索文字.", Ui.Field<string>(message, "msgbox_text"));
            ui.Run(() => box.Text = "耳机");
            try
            {
                Assert.IsType<LotteryForm>(ui.TapToDialog(search));
            }
            finally
            {
                // The box is cleared again so that later tests on the shared form start with it
                // empty.
                ui.Run(() => box.Text = "");
            }
        }

        [Fact]
        public void TheFourShortcutPagesOpenTheWebView()
        {
            HomeForm home = ui.Home();
            foreach (string button in new[] { "BUC_charge", "BUC_lottery", "BUC_ju", "BUC_shop" })
            {
                Assert.IsType<LotteryForm>(ui.TapToDialog(Ui.Field<ButtonUserControl>(home, button).Pic));
            }
        }

        [Fact]
        public void HelpAndAboutShowsTheVersion()
        {
            HomeForm home = ui.Home();
            // MenuItem is not a Control, so it is clicked through OpenDialog instead of
            // TapToDialog.
            Form help = ui.OpenDialog(() => Ui.Field<MenuItem>(home, "menuItemHelpAbout").PerformClick());
            Assert.IsType<HelpAboutForm>(help);
            Assert.Contains("Version 1.1.1.2(Build 2011.8.2)", ui.Run(() => Ui.Field<TextBox>(help, "textBox1").Text));
        }

        [Fact]
        public void TheSoftKeyboardFollowsTheSearchBoxAndAResizeTurnsTheScreenUpright()
        {
            HomeForm home = ui.Home();
            InputPanel panel = Ui.Field<InputPanel>(home, "inputPanel1");
            bool searchFocused = false;
            // The handler is added on the UI thread, and the flag is only read through WaitFor,
            // which also runs on that thread.
            ui.Run(() => Ui.Field<ButtonUserControl>(home, "BUC_search").GotFocus += (s, e) => searchFocused = true);
            ui.Run(() => Ui.Field<TextBox>(home, "textBox_searchFor").Focus());
            // The panel is only read here: the form itself has to enable it once the search box
            // has focus.
            ui.WaitFor(() => panel.Enabled, "the keyboard");
            // Under Mono the focus goes on from the search button to the control that took it.
            ui.Run(() => Ui.Field<TabControl>(home, "tabControl1").Focus());
            ui.WaitFor(() => !panel.Enabled && searchFocused, "the keyboard to close and the search button's focus");

            // Set off the UI thread, so the resize below is what must put the orientation back to
            // Angle0.
            SystemSettings.ScreenOrientation = ScreenOrientation.Angle90;
            ui.Run(() => home.Height++);
            Assert.Equal(ScreenOrientation.Angle0, SystemSettings.ScreenOrientation);
            // Restores the height for the other tests that share the form.
            ui.Run(() => home.Height--);
        }

        [Fact]
        public void DeviceInfoReadsThePhonesIdentity()
        {
            // DeviceInfo takes the phone's identity from these variables.
            Environment.SetEnvironmentVariable("PHONE_IMEI", "356938035643809");
            Environment.SetEnvironmentVariable("PHONE_IMSI", "310150123456789");
            Environment.SetEnvironmentVariable("PHONE_MODEL", "Model 7");
            try
            {
                DeviceInfo info = new DeviceInfo();
                Assert.Equal("356938035643809", info.SerialNumber);
                Assert.Equal("310150123456789", info.SubscriberID);
                Assert.Equal("Model 7", info.Model);
            }
            finally
            {
                // A null value removes each variable again, so later tests do not see them.
                Environment.SetEnvironmentVariable("PHONE_IMEI", null);
                Environment.SetEnvironmentVariable("PHONE_IMSI", null);
                Environment.SetEnvironmentVariable("PHONE_MODEL", null);
            }
        }

        private static Process Start(string file, string arguments, string display)
        {
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            if (display != null)
            {
                // DISPLAY points the X tool at the test's own Xvfb screen rather than the desktop.
                start.EnvironmentVariables["DISPLAY"] = display;
            }
            return Process.Start(start);
        }

        /// <summary>The program itself, on a screen of its own (the display is the screen's), its requests going through the proxy.</summary>
        private static Process Launch(Proxy proxy, out Process screen, out string display)
        {
            // With -displayfd 1, Xvfb writes its display number to standard output once it is
            // ready, so the ReadLine below also waits for the server.
            screen = Start("Xvfb", "-displayfd 1 -screen 0 480x480x24", null);
            display = ":" + screen.StandardOutput.ReadLine();
            // The path is quoted so that a directory with spaces stays one argument; standard
            // error is kept so the tests can check it stays empty.
            var start = new ProcessStartInfo("mono", "\"" + typeof(HomeForm).Assembly.Location + "\"") { UseShellExecute = false, RedirectStandardError = true };
            start.EnvironmentVariables["DISPLAY"] = display;
            start.EnvironmentVariables["LC_ALL"] = "C.UTF-8";
            // The launched program reaches the API through the test proxy.
            start.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + proxy.Port;
            return Process.Start(start);
        }

        /// <summary>Waits, up to 30 s after the start, while the program runs, until the condition holds.</summary>
        private static void Await(Process program, Stopwatch clock, Func<bool> condition, string what)
        {
            // The clock is shared across calls, so the 30 s limit counts from launch, not from
            // each wait; the loop fails early if the program has already exited.
            while (!condition())
            {
                Assert.True(clock.Elapsed.TotalSeconds < 30 && !program.HasExited, "no " + what);
                Thread.Sleep(100);
            }
        }

        /// <summary>The window with the title, or null: the id that the X server lists it under.</summary>
        private static string Window(string display, string title)
        {
            // Each matching xwininfo line, once trimmed, starts with the window id, so its first
            // space-separated token is returned.
            return Start("xwininfo", "-root -tree", display).StandardOutput.ReadToEnd().Split('\n').Where(l => l.Contains("\"" + title + "\"")).Select(l => l.Trim().Split(' ')[0]).FirstOrDefault();
        }

        /// <summary>The windows that the window manager lists: their ids, each with its title.</summary>
        private static string[] Windows(string display)
        {
            // Empty lines are dropped so that Length is the number of listed windows.
            return Start("wmctrl", "-l", display).StandardOutput.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// ReadToEnd returns only once the program closes its standard error, so this is called
        /// after it has exited or been killed.
        /// </summary>
        private static string StandardError(Process program)
        {
            // Mono's X11 layer prints this line at random at the start of any form, a bare Form too.
            return program.StandardError.ReadToEnd().Replace("Could not set X locale modifiers\n", "");
        }

        /// <summary>
        /// The program itself, where Exit is tapped once it is enabled: with the banners in and
        /// rotating, with the first banner picture or the startup check and the banner list still on
        /// their way, and with an empty banner list.
        /// </summary>
        [Theory]
        [InlineData("banner5.png", "", false)]
        [InlineData("", "banner1.png", false)]
        [InlineData("", "syscheck getAdsMainPage", false)]
        [InlineData("getAdsMainPage", "", true)]
        public void ExitEndsTheProgramWithCodeZero(string awaited, string held, bool noBanners)
        {
            // The in-process home form has the same title as the launched program's window, which
            // is how Window finds it.
            string title = ui.Run(() => ui.Home().Text);
            Process screen;
            string display;
            // Held is split into request names for the proxy to hold: "" gives none, and "syscheck
            // getAdsMainPage" gives two.
            using (var proxy = new Proxy(ui.Port, held.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
            {
                if (noBanners)
                {
                    proxy.Answers["getAdsMainPage"] = "{\"api\":\"com.norvalia.client.api.market.getAdsMainPage\",\"v\":\"*\",\"ret\":[\"SUCCESS::调用成功\"],\"data\":{\"items\":{\"kjava_activity_area\":[]}}}";
                }
                Process program = Launch(proxy, out screen, out display);
                try
                {
                    Stopwatch clock = Stopwatch.StartNew();
                    // An empty awaited skips the wait.
                    Await(program, clock, () => awaited == "" || proxy.Count(awaited, true) > 0, awaited);
                    // Exit is enabled 15 s after the start.
                    Thread.Sleep(Math.Max(0, 16000 - (int)clock.ElapsedMilliseconds));
                    Await(program, clock, () => Window(display, title) != null, "home screen");
                    string window = Window(display, title);
                    // The menu follows the pointer: it has to be over Exit before the tap.
                    Start("xdotool", "mousemove --window " + window + " 12 9", display).WaitForExit();
                    // The pause gives the menu time to follow the pointer.
                    Thread.Sleep(300);
                    Start("xdotool", "click 1", display).WaitForExit();
                    // The program gets 5 s after the click to end by itself.
                    Assert.True(program.WaitForExit(5000), "the program is still running");
                    Assert.Equal(0, program.ExitCode);
                    Assert.Equal("", StandardError(program));
                }
                finally
                {
                    // Both processes are killed even when an assertion fails, so no program or X
                    // server outlives the test.
                    if (!program.HasExited)
                    {
                        program.Kill();
                    }
                    screen.Kill();
                }
            }
        }

        /// <summary>
        /// The program itself, under a window manager, where a list is closed while its data or its
        /// pictures are still on their way: the hot items (below the first tab's fold, so the tab is
        /// scrolled first) and their pictures, the categories, the new activities and their pictures.
        /// </summary>
        [Theory]
        [InlineData("getAdsDetailPage", 172, 256, 6)]
        [InlineData("item1.png", 172, 256, 6)]
        [InlineData("router/rest", 62, 247, 0)]
        [InlineData("%22type%22:%227%22", 172, 221, 0)]
        [InlineData("banner7.png", 172, 221, 0)]
        public void AListClosedWhileItLoadsLeavesTheProgramRunning(string held, int x, int y, int scrolls)
        {
            Process screen;
            string display;
            using (var proxy = new Proxy(ui.Port, held))
            {
                Process program = Launch(proxy, out screen, out display);
                // openbox is started so that wmctrl can list and close the program's windows.
                Process manager = Start("openbox", "", display);
                try
                {
                    Stopwatch clock = Stopwatch.StartNew();
                    // The home screen counts as ready once banner5.png has passed through the
                    // proxy and exactly one window is listed.
                    Await(program, clock, () => proxy.Count("banner5.png", true) > 0 && Windows(display).Length == 1, "home screen");
                    string home = Windows(display)[0].Split(' ')[0];
                    // The loop runs scrolls + 1 times: with scrolls 6 it presses the arrow at
                    // 228,258 six times, then the list button once at x,y; with scrolls 0 it
                    // presses only the button.
                    for (int i = 0; i <= scrolls; i++)
                    {
                        // The first tab's scroll-down arrow, then the list's button.
                        Start("xdotool", "mousemove --window " + home + " " + (i < scrolls ? "228 258" : x + " " + y) + " mousedown 1", display).WaitForExit();
                        Thread.Sleep(100);
                        Start("xdotool", "mouseup 1", display).WaitForExit();
                    }
                    // The list counts as open, still loading, once the proxy has seen the held
                    // request and a second window is listed.
                    Await(program, clock, () => proxy.Count(held) > 0 && Windows(display).Length == 2, "list");
                    // The window whose id is not the home screen's is closed through the window
                    // manager, as a user would close it.
                    Start("wmctrl", "-i -c " + Windows(display).First(l => !l.StartsWith(home + " ")).Split(' ')[0], display).WaitForExit();
                    Await(program, clock, () => Windows(display).Length == 1, "closed list");
                    // The held request goes on only after the list has closed, so its answer
                    // arrives for a closed window.
                    proxy.Release();
                    Await(program, clock, () => proxy.Count(held, true) > 0, held);
                    // One second for the program to handle that late answer before it is checked.
                    Thread.Sleep(1000);
                    Assert.False(program.HasExited, "the program ended");
                }
                finally
                {
                    if (!program.HasExited)
                    {
                        program.Kill();
                    }
                    manager.Kill();
                    screen.Kill();
                }
                // Read after the finally block, once the program has been killed, so ReadToEnd can
                // return.
                Assert.Equal("", StandardError(program));
            }
        }
    }
}
