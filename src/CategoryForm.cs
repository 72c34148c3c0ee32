/*
 * Browses a category tree one level per page, fetching each level on a worker thread and drawing
 * it as a header row plus a column of tappable rows. The constructor starts Init, which fetches
 * the root level (parent id "0") through getCategury. getCategury leaves the raw reply in strJson,
 * and the worker then marshals to the UI thread with Invoke to run UpdateList. UpdateList parses
 * the reply, keeps items with cid below 10000 in c_item_cat[curPage] and calls Refresh to rebuild
 * the controls. Tapping a parent row sets addPage and runs LoadList on a new thread, repeating
 * that path one page deeper. Up and Home only move curPage back and redraw the cached controls for
 * that page without fetching.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Threading;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;

namespace NorvaLia.WM6
{
    public partial class CategoryForm : Form
    {
        /// <summary>
        /// Caps the page depth: every per-page array below has 10 slots, so curPage must stay in
        /// 0..9.
        /// </summary>
        private const int MAX = 10;
        private delegate void MethodInvoke();
        /// <summary>
        /// One header control per page, indexed by curPage.
        /// </summary>
        private CategoryUserControl[] categuryUC_root = new CategoryUserControl[MAX];
        /// <summary>
        /// Row controls cached per page, so Up and Home can re-add them without a new fetch.
        /// </summary>
        private CategoryUserControl[][] CateguryUC_category = new CategoryUserControl[MAX][];
        /// <summary>
        /// Filtered items per page. A row's Index string is its position in this array, which is
        /// how a tap finds its item.
        /// </summary>
        private Product.ItemCat[][] c_item_cat = new Product.ItemCat[MAX][];
        private int curPage;//当前页面 
        /// <summary>
        /// Written on the UI thread in the click handler and read by LoadList on the worker thread
        /// that the handler starts afterwards.
        /// </summary>
        private int index;//点击项
        /// <summary>
        /// This is set before a drill-down fetch, so UpdateList advances curPage only then and not
        /// on the root load. Until that fetch is shown, taps, Up and Home are ignored.
        /// </summary>
        private bool addPage;//true:点二级目录 false:回退
        /// <summary>
        /// The parent id of the last request. UpdateList compares it with "0" to choose the root
        /// header.
        /// </summary>
        private string parent_cid;
        /// <summary>
        /// Either the reply JSON or text starting with "error", handed from the worker thread to
        /// UpdateList.
        /// </summary>
        private string strJson;
        /// <summary>
        /// The parent item whose children are being fetched, or null for the root. UpdateList takes
        /// the header's name and cid from it.
        /// </summary>
        private Product.ItemCat cur;
        #region En&Decode
        /// <summary>
        /// Mirrors the reply JSON for Json.NET, so field names must match the JSON keys exactly.
        /// </summary>
        public class Product
        {
            public Response itemcats_get_response;
            public class Response
            {
                public ItemCats item_cats;
            }
            public class ItemCats
            {
                public ItemCat[] item_cat;
            }
            public class ItemCat
            {
                public long cid;
                public bool is_parent;
                public string name;
                public long parent_cid;
            }
        }
        #endregion
        #region Load
       public CategoryForm()
        {
            InitializeComponent();
            curPage = 0;
            // Forces the window handle into existence before the thread starts, so that
            // IsHandleCreated is true and Invoke has a target even if the form is not yet shown.
            this.CreateHandle();
            Thread thread = new Thread(new ThreadStart(Init));
            thread.Name = "load root list";
            thread.Start();
        }
        //初始化
        private void Init()
        {//读入 根目录列表
            // -1 means no row was clicked, so getCategury sets cur to null.
            getCategury(-1, "0");
            // A closed form has lost its handle, and nothing is left to show the list on.
            if (this.IsHandleCreated)
                this.Invoke(new MethodInvoke(UpdateList));
        }
        #endregion
        #region 界面
        /// <summary>
        /// 刷新类目界面
        /// </summary>
        /// <param name="num">当前页面的类目数</param>
        /// <param name="curcategory">第一个显示内容</param>
        /// <param name="curcategoryTo">第一个显示对应值</param>
        /// <param name="categury">当前页码对应的类目列表</param>
        public void Refresh(int num, string curcategory, long curcategoryTo, Product.ItemCat[] categury)
        {
            // Every call clears all controls and re-adds the header and rows for curPage.
            // UpdateList passes a name and a list, so new controls are built; Up and Home pass ""
            // and null, so the cached ones are re-added.
            this.SuspendLayout();
            this.Controls.Clear();
            if (categuryUC_root[curPage] == null || curcategory != "")
            {
                categuryUC_root[curPage] = new CategoryUserControl(new Image[2] { Properties.Resources.lmll1, Properties.Resources.lmll2 }, Color.FromArgb(255, 150, 0));
                //重设界面元素位置
                categuryUC_root[curPage].Location = new Point(0, 0);
                categuryUC_root[curPage].Size = new Size(225, 50);
                categuryUC_root[curPage].ItemName = curcategory;
                // Holds the category id as text; the root header gets "0" because UpdateList
                // passes 0.
                categuryUC_root[curPage].Name = curcategoryTo.ToString();
                // "-1" marks the header, so the click handler opens a search for this header's
                // category instead of looking up a row.
                categuryUC_root[curPage].Index = "-1";
                categuryUC_root[curPage].Click += new EventHandler(CategoryForm_Click);
            }
            Controls.Add(categuryUC_root[curPage]);
            if (CateguryUC_category[curPage] == null || categury != null)
            {
                CateguryUC_category[curPage] = new CategoryUserControl[num];
                for (int i = 0; i < num; i++)
                {
                    CateguryUC_category[curPage][i] = new CategoryUserControl();
                    CateguryUC_category[curPage][i].Index = i.ToString();
                    CateguryUC_category[curPage][i].ItemName = categury[i].name;
                    // Rows are 41 px apart under a 60 px header band; for example, the third row
                    // (i = 2) goes to y = 142.
                    CateguryUC_category[curPage][i].Location = new Point(5, 60 + i * 41);
                    CateguryUC_category[curPage][i].Click += new EventHandler(CategoryForm_Click);
                    this.Controls.Add(CateguryUC_category[curPage][i]);
                }
            }
            else
            {
                // Re-adds the cached rows; their Click handlers were attached when they were
                // created.
                for (int i = 0; i < CateguryUC_category[curPage].Length; i++)
                {
                    this.Controls.Add(CateguryUC_category[curPage][i]);
                }
            }
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ResumeLayout(false);
            Cursor.Current =Cursors.Default ;
        }

        /// <summary>
        /// Taps are ignored while addPage is set, that is, while a child fetch is pending. A tap on
        /// the header opens a search for the header's id, with a blank id at the root. A tap on a
        /// parent row fetches its children; a tap on a leaf row opens a search for the leaf's cid.
        /// </summary>
        private void CategoryForm_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            CategoryUserControl temp = sender as CategoryUserControl;
            if (temp != null && !addPage)
            {
                if (temp.Index.Equals("-1"))
                {
                    // Name is "0" only on the root header, set from the 0 that UpdateList passes.
                    if (categuryUC_root[curPage].Name != "0")
                    {
                        new LotteryForm("http://s.m.norvalia.com/search.htm?catmap=" + categuryUC_root[curPage].Name + "&pic_model=1").ShowDialog();
                    }
                    else
                    {
                        new LotteryForm("http://s.m.norvalia.com/search.htm?catmap= &pic_model=1").ShowDialog();
                    }
                    return;
                }
                // Index is the row's position in c_item_cat[curPage], set when Refresh built the
                // row.
                index = int.Parse(temp.Index);

                if (c_item_cat[curPage][index].is_parent)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Setting this before the thread starts blocks further taps, Up and Home until
                    // UpdateList clears it.
                    addPage = true;
                    menuItemUp.Enabled = true;
                    menuItemHome.Enabled = true;
                    Thread thread = new Thread(new ThreadStart(LoadList));
                    thread.Name = "Load List";
                    thread.Start();
                }
                else
                {
                    new LotteryForm("http://s.m.norvalia.com/search.htm?catmap=" + c_item_cat[curPage][index].cid + "&pic_model=1").ShowDialog();
                }
            }
        }
        /// <summary>
        /// Runs on a worker thread and reads index and curPage as they were when the click handler
        /// started it.
        /// </summary>
        private void LoadList()
        {
            getCategury(index, c_item_cat[curPage][index].cid.ToString());
            if (this.IsHandleCreated)
                this.Invoke(new MethodInvoke(UpdateList));
        }
        #endregion
        #region Category
        /// <summary>
        /// 获得类目信息
        /// </summary>
        /// <param name="clicked"></param>
        /// <param name="parent_cid"></param>
        private void getCategury(int clicked, string parent_cid)
        {
            this.parent_cid = parent_cid;
            if (clicked != -1)
            {
                // curPage has not been advanced yet, so this is the tapped item on the page being
                // left.
                cur = c_item_cat[curPage][clicked];
            }
            else
            {
                cur = null;
            }
            List<KeyValuePair<string, string>> paras = new List<KeyValuePair<string, string>>();
            string method = "norvalia.itemcats.get";
            // Local time in the fixed format the request parameter expects.
            string nowTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            paras.Add(new KeyValuePair<string, string>("format", "json"));
            paras.Add(new KeyValuePair<string, string>("method", method));
            paras.Add(new KeyValuePair<string, string>("sign_method", "md5"));
            paras.Add(new KeyValuePair<string, string>("app_key", "YOUR_APP_KEY"));
            paras.Add(new KeyValuePair<string, string>("v", "2.0"));
            paras.Add(new KeyValuePair<string, string>("timestamp", nowTime));
            paras.Add(new KeyValuePair<string, string>("parent_cid", parent_cid));
            paras.Add(new KeyValuePair<string, string>("partner_id", "YOUR_PARTNER_ID"));
            // Blocks until the reply arrives; UpdateList treats a result beginning with "error" as
            // a failure.
            this.strJson = JsonClass.readJsonForCategory(paras);
        }
        //back to previous page
        private void menuItemUp_Click(object sender, EventArgs e)
        {
            // Also ignored while a fetch is pending. Returning to page 0 disables both menu items
            // again.
            if (curPage > 0 && !addPage)
            {
                curPage--;
                if (curPage == 0)
                {
                    menuItemUp.Enabled = false;
                    menuItemHome.Enabled = false;

                }
                // An empty name and a null list make Refresh re-add that page's cached controls.
                Refresh(0, "", 0, null);
            }
        }
        //root page
        private void menuItemHome_Click(object sender, EventArgs e)
        {
            // Jumps straight to page 0 from any depth and redraws from the cache, like Up.
            if (curPage != 0 && !addPage)
            {
                curPage = 0;
                menuItemUp.Enabled = false;
                menuItemHome.Enabled = false;
                Refresh(0, "", 0, null);
            }
        }

        private void CategoryForm_Resize(object sender, EventArgs e)
        {
            // Any resize puts the screen back to portrait through HomeForm.SetOrientation.
            HomeForm.SetOrientation(ScreenOrientation.Angle0);
        }
        #endregion
        #region updateUI

        /// <summary>
        /// Runs on the UI thread through Invoke. On an "error" reply it clears addPage so taps work
        /// again and leaves curPage unchanged.
        /// </summary>
        private void UpdateList()
        {

            if (strJson.Substring(0, 5).Equals("error"))
            {
                addPage = false;
                JsonClass.showException(this, strJson.Substring(5).Trim());
                Cursor.Current = Cursors.Default;
                return;
            }
            Product ret = JsonConvert.DeserializeObject<Product>(this.strJson);
            Product.ItemCat[] categury = ret.itemcats_get_response.item_cats.item_cat;
            // curPage advances only after a successful parse of a drill-down reply, so the root
            // load stays on page 0.
            if (addPage)
            {
                curPage++;
                addPage = false;
            }
            // Two passes: count the items with cid below 10000, then copy them in order. For
            // example, cids 50, 12000 and 300 give count 2 and an array [50, 300], shown as rows
            // "0" and "1".
            int num = categury.Length;
            int count = 0;
            foreach (Product.ItemCat cat in categury)
            {
                if (cat.cid.CompareTo(10000) < 0)
                {
                    count++;
                }
            }//count 为可点击数
            c_item_cat[curPage] = new Product.ItemCat[count];
            int j = 0;
            for (int i = 0; i < num; i++)
            {
                if (categury[i].cid.CompareTo(10000) < 0)
                {
                    c_item_cat[curPage][j++] = categury[i];
                }
            }
            this.AutoScroll = true;
            // The root page gets a fixed header title and id 0. Deeper pages take the header title
            // and id from the tapped parent.
            if (parent_cid == "0")
            {
                Refresh(count, "全部类目", 0, c_item_cat[curPage]);
            }
            else
            {
                Refresh(count, cur.name, cur.cid, c_item_cat[curPage]);
            }
        }
        #endregion

    }
}
