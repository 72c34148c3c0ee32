/*
 * Checks the lists the program fetches over HTTP: the home banner, the activity pictures, hot
 * items paged four at a time, an item's prices and error picture, and the failure text. Each test
 * builds its form on the shared UI thread through ui.Run and then polls with ui.WaitFor, since the
 * forms fill their controls from worker threads. Two tests swap the default web proxy, to a
 * holding Proxy or to a dead port, and restore it in finally so later tests reach the server
 * again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace NorvaLia.WM6.Tests
{
    /// <summary>The lists the program reads from the API, here from the stand-in's data.json.</summary>
    [Collection("ui")]
    public class ApiTests
    {
        /// <summary>
        /// Shared by every class in the "ui" collection, which xUnit runs one test at a time.
        /// </summary>
        private readonly Ui ui;

        public ApiTests(Ui ui)
        {
            this.ui = ui;
        }

        [Fact]
        public void HomeBannerShowsThePromotionsAfterTheStartupCheck()
        {
            HomeForm home = ui.Home();
            // Both the shown picture and every banner image arrive from worker threads, so both
            // are awaited.
            ui.WaitFor(() => Ui.Field<PictureBox>(home, "PB_show").Image != null && home.image.All(i => i != null), "the banner");
            ui.Run(() =>
            {
                // type 5 has six activities; the banner asks for a page of five.
                Assert.Equal(new[] { "2001", "2002", "2003", "2004", "2005" }, home.items.Select(a => a.id));
                // The first promotion shows at once, the next ones in turn every 10 to 15 s.
                int shown = Ui.Field<int>(home, "curItemsIndex");
                // Same, not Equal: the box must hold the very Image stored at the current index.
                Assert.Same(home.image[shown], Ui.Field<PictureBox>(home, "PB_show").Image);
                Assert.Equal(home.items[shown].url, Ui.Field<string>(home, "curItemsUrl"));
            });
            // ServerLog is filled from the server's stderr on another thread under this lock.
            lock (ui.ServerLog)
            {
                Assert.Contains(ui.ServerLog, l => l.Contains("syscheck.htm?ttid=YOUR_TTID&imei=" + HomeForm.imei + "&imsi=" + HomeForm.imsi + "&clt_act=startup"));
            }
        }

        [Fact]
        public void NewActivitiesShowOnePicturePerActivityAndATapOpensItsPage()
        {
            // Built inside Run so the form belongs to the UI thread, where its Invoke calls are
            // served.
            NewsForm news = ui.Run(() => new NewsForm(7));
            ui.Run(() => news.Show());
            ui.WaitFor(() => Ui.All<PictureBox>(news).Count == 4, "four activities");
            List<PictureBox> boxes = ui.Run(() => Ui.All<PictureBox>(news));
            Assert.All(boxes, b => Assert.NotNull(b.Image));
            // 2007 has a full url, 2008 only "http://": its items open in the hot list.
            Assert.IsType<LotteryForm>(ui.TapToDialog(boxes[0]));
            Assert.IsType<HotForm>(ui.TapToDialog(boxes[1]));
            ui.Run(() => news.Close());
        }

        [Fact]
        public void HotItemsPageFourAtATime()
        {
            HotForm hot = ui.Run(() => new HotForm("97"));
            ui.Run(() => hot.Show());
            // The first menu item turns back a page, the second forward.
            MenuItem back = hot.Menu.MenuItems[0], forward = hot.Menu.MenuItems[1];
            System.Func<string[]> titles = () => ui.Run(() => Ui.All<HotSingleUserControl>(hot).Select(h => h.label_name.Text).ToArray());
            ui.WaitFor(() => Ui.All<HotSingleUserControl>(hot).Count == 4, "the first page");
            Assert.Equal(new[] { "蓝牙耳机", "充电宝", "数据线", "手机壳" }, titles());
            Assert.False(back.Enabled);
            Assert.True(forward.Enabled);

            ui.Run(() => forward.PerformClick());
            ui.WaitFor(() => Ui.All<HotSingleUserControl>(hot).Any(h => h.label_name.Text == "保温杯"), "the second page");
            Assert.True(back.Enabled);
            Assert.True(forward.Enabled);

            ui.Run(() => forward.PerformClick());
            ui.WaitFor(() => Ui.All<HotSingleUserControl>(hot).Count == 2, "the last page");
            Assert.Equal(new[] { "雨伞", "拖鞋" }, titles());
            Assert.False(forward.Enabled);

            ui.Run(() => back.PerformClick());
            // Two clicks lead from the third page to the first, whose items load again and so are
            // awaited.
            ui.Run(() => back.PerformClick());
            ui.WaitFor(() => Ui.All<HotSingleUserControl>(hot).Any(h => h.label_name.Text == "蓝牙耳机"), "the first page again");
            Assert.False(back.Enabled);
            Assert.True(forward.Enabled);
            ui.Run(() => hot.Close());
        }

        [Fact]
        public void APageTurnedBackToWhileTheNextOneLoadsKeepsItsOwnPictures()
        {
            // Requests for item5.png stall here until Release, so the second page is still loading
            // when Back is pressed.
            using (var proxy = new Proxy(ui.Port, "item5.png"))
            {
                Ui.UseProxy(proxy.Port);
                try
                {
                    HotForm hot = ui.Run(() => new HotForm("97"));
                    ui.Run(() => hot.Show());
                    MenuItem back = hot.Menu.MenuItems[0], forward = hot.Menu.MenuItems[1];
                    // A pixel in the middle of the first item's picture tells which image it
                    // shows.
                    Func<Color> firstPicture = () => ui.Run(() => ((Bitmap)Ui.All<HotSingleUserControl>(hot)[0].pictureBox_pic.Image).GetPixel(50, 50));
                    ui.WaitFor(() => Ui.All<HotSingleUserControl>(hot).Count == 4, "the first page");
                    Color own = firstPicture();
                    ui.Run(() => forward.PerformClick());
                    // The second page's first picture (item5) comes only after Back.
                    ui.WaitFor(() => proxy.Count("item5.png") == 1, "the second page's pictures");
                    ui.Run(() => back.PerformClick());
                    // item4.png answered twice: once for the first load and once after Back.
                    ui.WaitFor(() => proxy.Count("item4.png", true) == 2, "the first page again");
                    proxy.Release();
                    // Twelve: the first page's four, the second page's four once released, and the
                    // first page's four again.
                    ui.WaitFor(() => proxy.Count(".png", true) == 12, "every picture");
                    // Lets the late second-page pictures land, so any written onto the first page
                    // would show below.
                    Thread.Sleep(500);
                    Assert.Equal("蓝牙耳机", ui.Run(() => Ui.All<HotSingleUserControl>(hot)[0].label_name.Text));
                    Assert.Equal(own, firstPicture());
                    ui.Run(() => hot.Close());
                }
                finally
                {
                    Ui.UseProxy(ui.Port);
                }
            }
        }

        [Fact]
        public void HotItemShowsItsPromotionPriceAndTheErrorPictureWhenItsPictureIsMissing()
        {
            HotForm hot = ui.Run(() => new HotForm("2002"));
            ui.Run(() => hot.Show());
            ui.WaitFor(() => Ui.All<HotSingleUserControl>(hot).Count == 2, "two items");
            ui.Run(() =>
            {
                HotSingleUserControl promoted = Ui.All<HotSingleUserControl>(hot)[0], missing = Ui.All<HotSingleUserControl>(hot)[1];
                // The first item's picture loads at 100 by 100 with both prices; the second gets
                // the 80 by 80 error picture and a hidden label_rPrice.
                Assert.Equal(new Size(100, 100), promoted.pictureBox_pic.Image.Size);
                Assert.Equal("59.00", promoted.label_rPrice.Text);
                Assert.Equal("39.00", promoted.label_price.Text);
                Assert.Equal(new Size(80, 80), missing.pictureBox_pic.Image.Size);
                Assert.False(missing.label_rPrice.Visible);
                Assert.Equal("45.00", missing.label_price.Text);
                hot.Close();
            });
        }

        [Fact]
        public void AListShowsTheFailureWhenTheNetworkFails()
        {
            // The test relies on nothing listening on port 1, so every request fails.
            Ui.UseProxy(1);
            try
            {
                NewsForm news = ui.Run(() => new NewsForm(5));
                ui.WaitFor(() => Ui.All<TextBox>(news).Count == 1, "the failure");
                string text = ui.Run(() => Ui.All<TextBox>(news)[0].Text);
                Assert.StartsWith("网络获取失败\r\n", text);
                // The heading must be followed by further text.
                Assert.True(text.Length > "网络获取失败\r\n".Length);
                ui.Run(() => news.Close());
            }
            finally
            {
                Ui.UseProxy(ui.Port);
            }
        }
    }
}
