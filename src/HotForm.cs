/*
 * Shows a paged list of items for one id. The constructor builds a request URL and starts a worker
 * thread that downloads JSON. ReadJson parses that JSON on the UI thread and keeps the items
 * array, then Init runs on another thread, fetches up to four pictures for the current page and
 * hands them through Invoke to UpdateShow. UpdateShow rebuilds the form's content as one
 * HotPageUserControl. The back and forward menu items move i_Page and start Init again; i_Page,
 * items and picImage are shared between these threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using Newtonsoft.Json;

namespace NorvaLia.WM6
{
    public class HotForm : Form
    {

        #region Objects

        /// <summary>
        /// Shapes of the JSON reply that Json.NET fills in ReadJson, matching fields by name;
        /// prices, counts and ids all arrive as strings.
        /// </summary>
        public class Returned
        {
            public string api;
            public string v;
            public string[] ret;
            public Data data;
        }
        public class Data
        {
            public string total;
            public Items[] items;
            public string serverTime;
            public string sum;
        }
        public class Items
        {
            public ItemsData data;
            public string endDate;
            public string id;
            public string keyword;
            public string pid;
            public string startDate;
            public string type;
            public string weight;
        }
        public class ItemsData
        {
            public string imgUrl;
            public string title;
            public string price;
            public string promotion;
            public string itemId;
        }

        #endregion

        private IContainer components;
        private MainMenu mainMenuHot;
        private MenuItem menuItem_Back;
        private MenuItem menuItem_Forward;
        /// <summary>
        /// Zero-based page shown, where page p covers items 4p to 4p+3.
        /// </summary>
        private int i_Page;
        private string mId;
        private string url;
        /// <summary>
        /// Null until ReadJson has accepted a successful reply, so paging clicks that arrive
        /// earlier do nothing.
        /// </summary>
        private Items[] items;
        private string json;
        /// <summary>
        /// Pictures of the page on screen, slots 0 to 3, replaced only on the UI thread.
        /// </summary>
        private Image[] picImage;

        private delegate void MethodInvoke();

        #region Constructor and Destructor

        /// <summary>
        /// Release all resources used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be
        /// disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenuHot = new System.Windows.Forms.MainMenu();
            this.menuItem_Back = new System.Windows.Forms.MenuItem();
            this.menuItem_Forward = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenuHot
            // 
            this.mainMenuHot.MenuItems.Add(this.menuItem_Back);
            this.mainMenuHot.MenuItems.Add(this.menuItem_Forward);
            // 
            // menuItem_Back
            // 
            this.menuItem_Back.Enabled = false;
            this.menuItem_Back.Text = "上一页";
            this.menuItem_Back.Click += new System.EventHandler(this.menuItem_Back_Click);
            // 
            // menuItem_Forward
            // 
            this.menuItem_Forward.Enabled = false;
            this.menuItem_Forward.Text = "下一页";
            this.menuItem_Forward.Click += new System.EventHandler(this.menuItem_Forward_Click);
            // 
            // HotForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mainMenuHot;
            this.Name = "HotForm";
            this.Resize += new System.EventHandler(this.HotForm_Resize);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// HotForm Constructor
        /// </summary>
        /// <param name="id">The事件ID</param>
        public HotForm(string id)
        {
            InitializeComponent();
            mId = id;
            // The id is placed into the request as pid, and one request asks for up to 100 items
            // from index 0, so paging afterwards works only over the array already received.
            url = "http://api.m.norvalia.com/rest/api2.do?api=com.norvalia.client.api.market.getAdsDetailPage&data={%22ttid%22:%22YOUR_TTID%22,%22startIndex%22:%220%22,%22pid%22:%22" + id + "%22,%22pageSize%22:%22100%22,%22type%22:%220%22}";
            // Enabled before any data exists; a click that comes this early returns at the null
            // check in the handler.
            menuItem_Forward.Enabled = true;
            // Forces the window handle now so that IsHandleCreated is true and Invoke has a target
            // even if the download ends before the form is shown.
            this.CreateHandle();
            Thread thrJson = new Thread(new ThreadStart(GetJson));
            thrJson.Name = "Get Json";
            thrJson.Start();
        }
        #endregion

        /// <summary>
        /// 读取Json数据
        /// </summary>
        private void GetJson()
        {
            json = JsonClass.readJsonForNews(url);
            // Control work must run on the UI thread, so the parsed result is handed over with
            // Invoke, unless the form has been closed and its handle is gone.
            if (this.IsHandleCreated)
                this.Invoke(new MethodInvoke(ReadJson));
        }

        private void ReadJson()
        {
            //似乎连接Getway出错时会在Json前加error字段，并且Deserialize会抛出一个空指针异常
            if (json.Substring(0, 5).Equals("error"))
            {
                JsonClass.showException(this, json.Substring(5).Trim());
                return;
            }
            Returned retData = JsonConvert.DeserializeObject<Returned>(json);
            //检测ret字段返回结果，返回"SUCCESS::请求成功"则继续，其他则停止
            if (!(retData.ret[0].IndexOf("SUCCESS") + 1).Equals(0))
            {
                items = retData.data.items;
                // i_Page is still 0 here, so this first run loads the first page, and the picture
                // downloads stay off the UI thread.
                Thread thrGetList = new Thread(new ThreadStart(Init));
                thrGetList.Name = "Init List";
                thrGetList.Start();
            }
            else
            {
                JsonClass.showException(this, retData.ret[0]);
                return;
            }
        }

        /// <summary>
        /// Grap the Images and Init to List
        /// </summary>
        private void Init()
        {
            // Each run keeps the page it was started for and a new array of only that page's
            // pictures, indexed 0 to 3 within the page, so a page turned meanwhile can't mix in.
            int page = i_Page;
            Image[] picImage = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                System.IO.Stream image = null;
                try
                {
                    // The item index is i + page * 4. On a short last page the index runs past
                    // the array; the exception is caught and that slot stays null, and UpdateShow
                    // reads only the first length slots.
                    HttpWebRequest webReq = (System.Net.WebRequest.Create(items[i + page * 4].data.imgUrl) as HttpWebRequest);
                    image = webReq.GetResponse().GetResponseStream();
                    picImage[i] = new System.Drawing.Bitmap(image);
                    image.Close();
                }
                catch (Exception)
                {
                    picImage[i] = null;
                }
                finally
                {
                    if (image != null)
                        image.Close();
                }
            }
            // Back on the UI thread before the page control is built; the pictures of a page that
            // is no longer asked for, or of a closed form, are dropped.
            if (this.IsHandleCreated)
                this.Invoke(new MethodInvoke(delegate
                {
                    if (page == i_Page)
                    {
                        this.picImage = picImage;
                        UpdateShow();
                    }
                }));
        }

        /// <summary>
        /// Show the specific page
        /// </summary>
        private void UpdateShow()
        {
            this.Controls.Clear();
            this.SuspendLayout();
        
            // Items left from this page on, capped at four; with 10 items, page 0 gives 4 and page
            // 2 gives 10 - 8 = 2.
            int length = items.Length - 4 * i_Page;
            length = length > 4 ? 4 : length;
            HotPageUserControl.s_PageInfo[] grid = new HotPageUserControl.s_PageInfo[length];
            for (int i = 0; i < length; i++)
            {
                grid[i].pic = picImage[i];
                grid[i].name = items[i + i_Page * 4].data.title;
                grid[i].rPrice = items[i + i_Page * 4].data.price;
                grid[i].price = items[i + i_Page * 4].data.promotion;
                grid[i].id = items[i + i_Page * 4].data.itemId;
            }
            HotPageUserControl hpuc = new HotPageUserControl(grid, length);
            this.Controls.Add(hpuc);
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.ResumeLayout();
            // Clears the wait cursor that the menu handlers set before starting Init.
            Cursor.Current = Cursors.Default;
        }

        #region Form/Menu EventHandlers
        /// <summary>
        /// 下一页
        /// </summary>
        private void menuItem_Forward_Click(object sender, EventArgs e)
        {
            if (items == null)
                return;
            // (items.Length + 3) / 4 is the page count rounded up: 10 items give 13 / 4 = 3 pages,
            // so forward moves only while i_Page is 0 or 1.
            if ((i_Page + 1) < (items.Length + 3) / 4)
            {
                i_Page++;
                menuItem_Back.Enabled = true;
                Cursor.Current = Cursors.WaitCursor;
                Thread thrNextList = new Thread(new ThreadStart(Init));
                thrNextList.Name = "Get Next List";
                thrNextList.Start();
            }
            // Disables forward once the last page is reached; with 4 items the first click does
            // not advance, because 1 < 1 is false, and 1 == 1 then disables forward.
            if ((i_Page + 1) == (items.Length + 3) / 4)
            {
                menuItem_Forward.Enabled = false;
            }
        }

        /// <summary>
        /// 上一页
        /// </summary>
        private void menuItem_Back_Click(object sender, EventArgs e)
        {
            // Page 0 cannot go back further; moving back always leaves a later page, so forward is
            // enabled again.
            if (i_Page != 0)
            {
                i_Page--;
                menuItem_Forward.Enabled = true;
                Cursor.Current = Cursors.WaitCursor;
                Thread thrBackList = new Thread(new ThreadStart(Init));
                thrBackList.Name = "Get Before List";
                thrBackList.Start();
            }
            if (i_Page == 0)
            {
                menuItem_Back.Enabled = false;
            }
        }

        private void HotForm_Resize(object sender, EventArgs e)
        {
            // Puts the screen back to Angle0 every time the form is resized.
            HomeForm.SetOrientation(ScreenOrientation.Angle0);
        }
        #endregion
    }
}
