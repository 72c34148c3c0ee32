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
    [Collection("ui")]
    public class StartTests
    {
        private readonly Ui ui;

        public StartTests(Ui ui)
        {
            this.ui = ui;
        }

        [Fact]
        public void HomeScreenShowsHeaderSearchBoxButtonsAndTabs()
        {
            HomeForm home = ui.Home();
            ui.Run(() =>
            {
                Assert.True(home.Visible);
                Assert.NotNull(Ui.Field<PictureBox>(home, "pictureBox1").Image);
                Assert.True(Ui.Field<TextBox>(home, "textBox_searchFor").Visible);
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
            Form message = ui.TapToDialog(search);
            Assert.Equal("请在输入框输入搜索文字.", Ui.Field<string>(message, "msgbox_text"));
            ui.Run(() => box.Text = "耳机");
            try
            {
                Assert.IsType<LotteryForm>(ui.TapToDialog(search));
            }
            finally
            {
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
            ui.Run(() => Ui.Field<ButtonUserControl>(home, "BUC_search").GotFocus += (s, e) => searchFocused = true);
            ui.Run(() => Ui.Field<TextBox>(home, "textBox_searchFor").Focus());
            ui.WaitFor(() => panel.Enabled, "the keyboard");
            // Under Mono the focus goes on from the search button to the control that took it.
            ui.Run(() => Ui.Field<TabControl>(home, "tabControl1").Focus());
            ui.WaitFor(() => !panel.Enabled && searchFocused, "the keyboard to close and the search button's focus");

            SystemSettings.ScreenOrientation = ScreenOrientation.Angle90;
            ui.Run(() => home.Height++);
            Assert.Equal(ScreenOrientation.Angle0, SystemSettings.ScreenOrientation);
            ui.Run(() => home.Height--);
        }

        [Fact]
        public void DeviceInfoReadsThePhonesIdentity()
        {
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
                start.EnvironmentVariables["DISPLAY"] = display;
            }
            return Process.Start(start);
        }

        private int BannersServed()
        {
            lock (ui.ServerLog)
            {
                return ui.ServerLog.Count(l => l.Contains("banner5.png"));
            }
        }

        /// <summary>The program itself, on a screen of its own, where Exit is tapped once it is enabled.</summary>
        [Fact]
        public void ExitEndsTheProgramWithCodeZeroWhileTheBannerRotates()
        {
            Process screen = Start("Xvfb", "-displayfd 1 -screen 0 320x320x24", null);
            string display = ":" + screen.StandardOutput.ReadLine();
            int served = BannersServed();
            var start = new ProcessStartInfo("mono", "\"" + typeof(HomeForm).Assembly.Location + "\"") { UseShellExecute = false, RedirectStandardError = true };
            start.EnvironmentVariables["DISPLAY"] = display;
            start.EnvironmentVariables["LC_ALL"] = "C.UTF-8";
            start.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + ui.Port;
            Process program = Process.Start(start);
            try
            {
                Stopwatch clock = Stopwatch.StartNew();
                while (BannersServed() == served)
                {
                    Assert.True(clock.Elapsed.TotalSeconds < 20 && !program.HasExited, "the banners were not loaded");
                    Thread.Sleep(100);
                }
                string title = ui.Run(() => ui.Home().Text);
                // Exit is enabled 15 s after the start.
                Thread.Sleep(Math.Max(0, 16000 - (int)clock.ElapsedMilliseconds));
                string window = null;
                while (window == null)
                {
                    Assert.True(clock.Elapsed.TotalSeconds < 30, "no home screen");
                    Process list = Start("xwininfo", "-root -tree", display);
                    window = list.StandardOutput.ReadToEnd().Split('\n').Where(l => l.Contains("\"" + title + "\"")).Select(l => l.Trim().Split(' ')[0]).FirstOrDefault();
                    Thread.Sleep(100);
                }
                // The menu follows the pointer: it has to be over Exit before the tap.
                Start("xdotool", "mousemove --window " + window + " 12 9", display).WaitForExit();
                Thread.Sleep(300);
                Start("xdotool", "click 1", display).WaitForExit();
                Assert.True(program.WaitForExit(5000), "the program is still running");
                Assert.Equal(0, program.ExitCode);
                // Mono's X11 layer prints this line at random at the start of any form, a bare Form too.
                Assert.Equal("", program.StandardError.ReadToEnd().Replace("Could not set X locale modifiers\n", ""));
            }
            finally
            {
                if (!program.HasExited)
                {
                    program.Kill();
                }
                screen.Kill();
            }
        }
    }
}
