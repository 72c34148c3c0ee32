/*
 * Drives the category browser as a user would: each test opens a fresh CategoryForm on the UI
 * thread, taps rows through Ui.Tap and reads the row names back, the first row being the header of
 * the level shown. Tapping a parent row loads its children on a worker thread, so the helpers wait
 * until the header changes. The first menu item goes up one level and the second goes to the root.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace NorvaLia.WM6.Tests
{
    /// <summary>A tap on a category row, as on the screen: on the row's background picture or on its name.</summary>
    [Collection("ui")]
    public class CategoryTests
    {
        private readonly Ui ui;
        /// <summary>
        /// Set by Open; xUnit builds a new instance for every test, so each test has its own form.
        /// </summary>
        private CategoryForm category;

        public CategoryTests(Ui ui)
        {
            this.ui = ui;
        }

        private string[] Rows()
        {
            return ui.Run(() => Ui.All<CategoryUserControl>(category).Select(c => c.ItemName).ToArray());
        }

        private void TapRow(string name, string header, bool onName = false)
        {
            CategoryUserControl row = ui.Run(() => Ui.All<CategoryUserControl>(category).First(c => c.ItemName == name));
            // The cast gives both arms of the conditional one type; onName taps the row's first
            // label, otherwise its first picture.
            ui.Tap(ui.Run(() => onName ? (Control)Ui.All<Label>(row)[0] : Ui.All<PictureBox>(row)[0]));
            // Waits for the new level, whose header row carries the tapped name.
            ui.WaitFor(() => Ui.All<CategoryUserControl>(category)[0].ItemName == header, header);
        }

        private void Open()
        {
            category = ui.Run(() => new CategoryForm());
            ui.Run(() => category.Show());
            ui.WaitFor(() => Ui.All<CategoryUserControl>(category).Count > 0, "the root list");
        }

        [Fact]
        public void TappingAParentRowListsItsChildrenAndUpGoesBack()
        {
            Open();
            MenuItem up = category.Menu.MenuItems[0], home = category.Menu.MenuItems[1];
            TapRow("女装/女士精品", "女装/女士精品");
            // 162104 is left out: only cids under 10000 are rows.
            Assert.Equal(new[] { "女装/女士精品", "半身裙", "连衣裙", "T恤" }, Rows());
            // Below the root both menu items are on; back at the root both are off.
            Assert.True(up.Enabled);
            Assert.True(home.Enabled);

            // No wait after Up: the parent level is expected at once.
            ui.Run(() => up.PerformClick());
            Assert.Equal(new[] { "全部类目", "女装/女士精品", "男装", "手机" }, Rows());
            Assert.False(up.Enabled);
            Assert.False(home.Enabled);
            ui.Run(() => category.Close());
        }

        [Fact]
        public void TapsUpAndHomeWaitForTheLevelThatIsLoading()
        {
            Open();
            MenuItem up = category.Menu.MenuItems[0], home = category.Menu.MenuItems[1];
            // Called inside Run, where Ui.Tap's own Invoke runs at once on the same thread.
            Action<string> tap = name => ui.Tap(Ui.All<PictureBox>(Ui.All<CategoryUserControl>(category).First(c => c.ItemName == name))[0]);
            // Each in one turn of the UI thread, so that 男装, then 裤子, is still loading when the others come.
            ui.Run(() =>
            {
                tap("男装");
                // This tap comes while 男装 loads and is expected to have no effect.
                tap("手机");
            });
            ui.WaitFor(() => Ui.All<CategoryUserControl>(category)[0].ItemName == "男装", "男装");
            Assert.Equal(new[] { "男装", "裤子", "衬衫" }, Rows());
            ui.Run(() =>
            {
                tap("裤子");
                // Up and Home while 裤子 loads are likewise expected to do nothing, so the list ends
                // at 裤子.
                up.PerformClick();
                home.PerformClick();
            });
            ui.WaitFor(() => Ui.All<CategoryUserControl>(category)[0].ItemName == "裤子", "裤子");
            Assert.Equal(new[] { "裤子", "休闲裤", "牛仔裤" }, Rows());
            ui.Run(() => up.PerformClick());
            Assert.Equal(new[] { "男装", "裤子", "衬衫" }, Rows());
            ui.Run(() => up.PerformClick());
            Assert.Equal(new[] { "全部类目", "女装/女士精品", "男装", "手机" }, Rows());
            ui.Run(() => category.Close());
        }

        [Fact]
        public void HomeGoesBackToTheRootFromTwoLevelsDown()
        {
            Open();
            // These taps hit the names, not the pictures.
            TapRow("男装", "男装", true);
            TapRow("裤子", "裤子", true);
            Assert.Equal(new[] { "裤子", "休闲裤", "牛仔裤" }, Rows());
            ui.Run(() => category.Menu.MenuItems[1].PerformClick());
            Assert.Equal(new[] { "全部类目", "女装/女士精品", "男装", "手机" }, Rows());
            Assert.False(category.Menu.MenuItems[0].Enabled);
            ui.Run(() => category.Close());
        }

        [Fact]
        public void ALeafRowOrTheHeaderOpensTheSearch()
        {
            Open();
            TapRow("手机", "手机");
            CategoryUserControl leaf = ui.Run(() => Ui.All<CategoryUserControl>(category).First(c => c.ItemName == "老人机"));
            // A leaf row opens a LotteryForm dialog instead of a new level, and so does the
            // header's label.
            Assert.IsType<LotteryForm>(ui.TapToDialog(ui.Run(() => Ui.All<PictureBox>(leaf)[0])));
            Assert.IsType<LotteryForm>(ui.TapToDialog(ui.Run(() => Ui.All<Label>(Ui.All<CategoryUserControl>(category)[0])[0])));
            ui.Run(() => category.Close());
        }
    }
}
