/*
 * Builds the home screen of a Windows Mobile shopping client: a search box, a grid of image
 * buttons that open other forms, a rotating banner, and two tabs that host web pages. Constructing
 * the single instance starts two background threads. One enables Exit after a delay. The other
 * reports the device and fetches the banner list, then loads the pictures and starts a third
 * thread that rotates them. Background threads reach the form only through Invoke, which needs the
 * window handle the constructor creates early. The banner index and its url are written only on
 * the UI thread and shared with the rotation thread.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using SmartDevice;
using Newtonsoft.Json;

namespace NorvaLia.WM6
{
    public class HomeForm : Form
    {
        #region 参数
        public const string ttid = "YOUR_TTID";
        public const string v = "kjava";
        public const string api = "com.norvalia.client.api.market.getAdsMainPage";
        public const string uriHead = "http://api.m.norvalia.com/rest/api2.do";
        public const string areaCodes = "\\\"kjava_activity_area\\\"";
        /// <summary>
        /// Sent as the pageSize value in the request data that InitShow builds.
        /// </summary>
        public const int pageSize = 5;

        public string data;
        public string uri;

        /// <summary>
        /// Banner entries taken from the response by UpdateList; image holds the picture for each
        /// entry at the same index.
        /// </summary>
        public NewsForm.Area[] items;
        /// <summary>
        /// Index of the banner on screen. The rotation thread advances it and InitImage reads it on
        /// the UI thread.
        /// </summary>
        private int curItemsIndex = 0;
        /// <summary>
        /// Stays empty until the first banner is shown, so until then a tap on the banner does
        /// nothing.
        /// </summary>
        private string curItemsUrl = "";
        public string json;
        public Image[] image;
        #endregion

        #region 淘宝市场活动数据构造类
        /// <summary>
        /// Nested classes matching a JSON shape of ju_cities_get_response, then cities, then a
        /// string array. The @ prefix lets the C# keyword string serve as the field name.
        /// </summary>
        public class Product
        {
            public Classify ju_cities_get_response;

            public class Classify
            {
                public Citys cities;
            }

            public class Citys
            {
                public string[] @string;
            }
        }
        #endregion

        /// <summary>
        /// Two parameterless delegates for Invoke: MethodInvoke is used for ExitIsEnable and
        /// MethodInvoker for the banner calls.
        /// </summary>
        private delegate void MethodInvoke();
        private delegate void MethodInvoker();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox textBox_searchFor;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.WebBrowser webBrowser2;
        private System.Windows.Forms.MainMenu mainMenuHome;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemHelpAbout;
        private System.Windows.Forms.MenuItem menuItemExit;
        private ButtonUserControl BUC_search;
        private ButtonUserControl BUC_charge;
        private ButtonUserControl BUC_lottery;
        private ButtonUserControl BUC_single;
        private ButtonUserControl BUC_new;
        private ButtonUserControl BUC_category;
        private ButtonUserControl BUC_shop;
        private ButtonUserControl BUC_ju;
        private ButtonUserControl BUC_hot;
        private System.Windows.Forms.PictureBox PB_show;

        private Thread tImage;
        /// <summary>
        /// Sent as the type value in InitShow's request; it is 5 here and is not changed in this
        /// class.
        /// </summary>
        public int type = 5;
        public static string sid = "";
        /// <summary>
        /// Time of the last banner change; UpdateImage measures the 10 second interval from it.
        /// </summary>
        private DateTime dImage;
        private DateTime exitEnableTime;
        System.Windows.Forms.Timer tt = new System.Windows.Forms.Timer();
        public static string imei;
        public static string imsi;
        public static string httpUri;
        /// <summary>
        /// Cleared while another window is active, which pauses the banner rotation; it starts
        /// true.
        /// </summary>
        private bool isShowed = true;
        /// <summary>
        /// The only instance, since the constructor is private; Program passes it to
        /// Application.Run.
        /// </summary>
        public static HomeForm sf = new HomeForm();


        private HomeForm()
        {
            InitializeComponent();                     
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // The image buttons form a two-column grid at x 0 and 124, with rows 26 pixels apart
            // starting at y 111.
            this.BUC_search = new ButtonUserControl(new Bitmap[2] { NorvaLia.WM6.Properties.Resources.search1, NorvaLia.WM6.Properties.Resources.search2 });
            this.BUC_search.Location = new System.Drawing.Point(197, 5);
            this.BUC_search.Size = new System.Drawing.Size(40, 20);
            this.BUC_search.Pic.Click += new System.EventHandler(this.button_search_Click);
            this.BUC_charge = new ButtonUserControl(new Bitmap[2] { NorvaLia.WM6.Properties.Resources.bmcz1, NorvaLia.WM6.Properties.Resources.bmcz2 });
            this.BUC_charge.Location = new System.Drawing.Point(0, 111);
            this.BUC_charge.Pic.Click += new System.EventHandler(this.button_charge_Click);
            this.BUC_lottery = new ButtonUserControl(new Bitmap[2] { NorvaLia.WM6.Properties.Resources.cp1, NorvaLia.WM6.Properties.Resources.cp2 });
            this.BUC_lottery.Location = new System.Drawing.Point(124, 111);
            this.BUC_lottery.Pic.Click += new System.EventHandler(this.button_lottery_Click);
            this.BUC_single = new ButtonUserControl(new Bitmap[2] { NorvaLia.WM6.Properties.Resources.dpcx1, NorvaLia.WM6.Properties.Resources.dpcx2 });
            this.BUC_single.Location = new System.Drawing.Point(0, 137);
            this.BUC_single.Pic.Click += new System.EventHandler(this.button_single_Click);
            this.BUC_new = new ButtonUserControl(new Bitmap[2] { NorvaLia.WM6.Properties.Resources.zxhd1, NorvaLia.WM6.Properties.Resources.zxhd2 });
            this.BUC_new.Location = new System.Drawing.Point(124, 137);
            this.BUC_new.Pic.Click += new System.EventHandler(this.button_new_Click);
            this.BUC_category = new ButtonUserControl(new Bitmap[2] { NorvaLia.WM6.Properties.Resources.lm1, NorvaLia.WM6.Properties.Resources.lm2 });
            this.BUC_category.Location = new System.Drawing.Point(0, 163);
            this.BUC_category.Pic.Click += new System.EventHandler(this.button_category_Click);
            this.BUC_shop = new ButtonUserControl(new Bitmap[2] { NorvaLia.WM6.Properties.Resources.dpll1, NorvaLia.WM6.Properties.Resources.dpll2 });
            this.BUC_shop.Location = new System.Drawing.Point(124, 163);
            this.BUC_shop.Pic.Click += new System.EventHandler(this.button_shop_Click);
            this.BUC_ju = new ButtonUserControl(new Bitmap[2] { NorvaLia.WM6.Properties.Resources.jhs1, NorvaLia.WM6.Properties.Resources.jhs2 });
            this.BUC_ju.Location = new System.Drawing.Point(0, 189);
            this.BUC_ju.Pic.Click += new System.EventHandler(this.button_ju_Click);
            this.BUC_hot = new ButtonUserControl(new Bitmap[2] { NorvaLia.WM6.Properties.Resources.tbrm1, NorvaLia.WM6.Properties.Resources.tbrm2 });
            this.BUC_hot.Location = new System.Drawing.Point(124, 189);
            this.BUC_hot.Pic.Click += new System.EventHandler(this.button_hot_Click);
            this.PB_show = new PictureBox();
            this.PB_show.Location = new System.Drawing.Point(10, 38);
            this.PB_show.Size = new System.Drawing.Size(220, 60);
            this.PB_show.Name = "";
            this.PB_show.SizeMode = PictureBoxSizeMode.StretchImage;
            this.PB_show.Click += new EventHandler(PB_show_Click);                   
            this.tabPage1.Controls.Add(this.PB_show);
            this.tabPage1.Controls.Add(this.BUC_search);
            this.tabPage1.Controls.Add(this.BUC_charge);
            this.tabPage1.Controls.Add(this.BUC_lottery);
            this.tabPage1.Controls.Add(this.BUC_single);
            this.tabPage1.Controls.Add(this.BUC_new);
            this.tabPage1.Controls.Add(this.BUC_category);
            this.tabPage1.Controls.Add(this.BUC_shop);
            this.tabPage1.Controls.Add(this.BUC_ju);
            this.tabPage1.Controls.Add(this.BUC_hot);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);
            // Exit starts disabled in the designer code and becomes available 15 seconds after
            // construction, through the time thread.
            exitEnableTime = DateTime.Now.AddSeconds(15);          
            // Creates the handle before the form is shown, so the background threads started below
            // pass their IsHandleCreated checks and can use Invoke.
            this.CreateHandle();
            Thread th = new Thread(new ThreadStart(time));
            th.Name = "Get Time";
            th.IsBackground = true;
            th.Start();           
            Thread th2 = new Thread(new ThreadStart(InitShow));
            th2.IsBackground = true;
            th2.Start();            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomeForm));
            this.textBox_searchFor = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.webBrowser2 = new System.Windows.Forms.WebBrowser();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.mainMenuHome = new System.Windows.Forms.MainMenu();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemHelpAbout = new System.Windows.Forms.MenuItem();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox_searchFor
            // 
            this.textBox_searchFor.Location = new System.Drawing.Point(3, 5);
            this.textBox_searchFor.Name = "textBox_searchFor";
            this.textBox_searchFor.Size = new System.Drawing.Size(188, 21);
            this.textBox_searchFor.TabIndex = 1;
            this.textBox_searchFor.Validated += new System.EventHandler(this.textBox_searchFor_Validated);
            this.textBox_searchFor.GotFocus += new System.EventHandler(this.textBox_searchFor_GotFocus);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.None;
            this.tabControl1.Location = new System.Drawing.Point(0, 35);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(240, 233);
            this.tabControl1.TabIndex = 12;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.AutoScroll = true;
            this.tabPage1.Controls.Add(this.textBox_searchFor);
            this.tabPage1.Location = new System.Drawing.Point(0, 0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(240, 210);
            this.tabPage1.Text = "首页";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.webBrowser1);
            this.tabPage2.Location = new System.Drawing.Point(0, 0);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(232, 207);
            this.tabPage2.Text = "物流";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(232, 207);
            this.webBrowser1.Url = new System.Uri("http://wap.norvalia.com/trade/bought_item_lists.htm?sprefer=syjb01&status_id=5");
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.webBrowser2);
            this.tabPage3.Location = new System.Drawing.Point(0, 0);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(232, 207);
            this.tabPage3.Text = "收藏";
            // 
            // webBrowser2
            // 
            this.webBrowser2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser2.Location = new System.Drawing.Point(0, 0);
            this.webBrowser2.Name = "webBrowser2";
            this.webBrowser2.Size = new System.Drawing.Size(232, 207);
            this.webBrowser2.Url = new System.Uri("http://favorite.wap.norvalia.com/favorite/my_collect_list.htm?sprefer=syg904");
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(240, 35);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // mainMenuHome
            // 
            this.mainMenuHome.MenuItems.Add(this.menuItemExit);
            this.mainMenuHome.MenuItems.Add(this.menuItem2);
            // 
            // menuItemExit
            // 
            this.menuItemExit.Enabled = false;
            this.menuItemExit.Text = "退出";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.MenuItems.Add(this.menuItemHelpAbout);
            this.menuItem2.Text = "菜单";
            // 
            // menuItemHelpAbout
            // 
            this.menuItemHelpAbout.Text = "帮助与关于";
            this.menuItemHelpAbout.Click += new System.EventHandler(this.menuItemHelpAbout_Click);
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
            // 
            // HomeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.tabControl1);
            this.Menu = this.mainMenuHome;
            this.Name = "HomeForm";
            this.Text = "手机淘宝";
            this.Deactivate += new System.EventHandler(this.HomeForm_Deactivate);
            this.Activated += new System.EventHandler(this.HomeForm_Activated);
            this.Resize += new System.EventHandler(this.HomeForm_Resize);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region 图片点击事件
        private void PB_show_Click(object sender, EventArgs e)
        {
            // An empty url means no banner has been shown yet.
            if (this.curItemsUrl != "")
            {
                Cursor.Current = Cursors.WaitCursor;
                if (curItemsUrl.IndexOf("//") + 4 < curItemsUrl.Length)
                {
                    new LotteryForm(this.curItemsUrl).ShowDialog();  
                }
                else
                {
                    new HotForm(this.items[this.curItemsIndex].id).ShowDialog();  
                }
            }
        }
        #endregion

        public void InitShow()
        {            
            // Runs on a background thread; the wait cursor lasts until InitImage or UpdateList
            // sets it back.
            Cursor.Current = Cursors.WaitCursor;            
            DeviceInfo di = new DeviceInfo();
            HomeForm.imei = di.SerialNumber;
            HomeForm.imsi = di.SubscriberID;
            HomeForm.httpUri = "http://m.norvalia.com/syscheck.htm?ttid=YOUR_TTID&imei=" + imei + "&imsi=" + imsi + "&clt_act=startup";
            HttpWebRequest request = WebRequest.Create(HomeForm.httpUri) as HttpWebRequest;
            // Waits at most 10 seconds for the startup report.
            request.Timeout = 10000;
            try
            {
                // Only the request matters, so the response is closed at once. Any failure is
                // ignored, so the banner still loads without the report.
                request.GetResponse().Close();
            }
            catch (System.Exception)
            {
            }
            // Builds the request data as a JSON object with every value quoted; areaCodes holds a
            // JSON array written as an escaped string. With the defaults it contains
            // "pageSize":"5" and "type":"5".
            this.data = "{\"ttid\":\"YOUR_TTID\",\"startIndex\":\"0\",\"PlateCode\":\"kjava\",\"pageSize\":\"" + pageSize + "\",\"areaCodes\":\"[\\\"kjava_activity_area\\\"]\",\"type\":\"" + type.ToString() + "\"}";
            this.uri = "http://api.m.norvalia.com/rest/api2.do?api=com.norvalia.client.api.market.getAdsMainPage&data=" + this.data;
            // Blocks this background thread until the response text arrives.
            this.json = JsonClass.readJsonForNews(this.uri);
            // UpdateList touches the form, so it must run on the UI thread, unless the form has
            // been closed meanwhile and its handle is gone.
            if (this.IsHandleCreated)
                this.Invoke(new MethodInvoker(UpdateList));
        }

        /// <summary>
        /// A response that starts with "error", whose ret[0] lacks "SUCCESS", or whose list is
        /// empty stops here. In that case no images load and no rotation thread starts.
        /// </summary>
        private void UpdateList()
        {
            if (this.json.Substring(0, 5).Equals("error"))
            {
                Cursor.Current = Cursors.Default;
                return;
            }
            // The response must match NewsForm.Returned; the banner list is read from
            // data.items.kjava_activity_area.
            NewsForm.Returned item = JsonConvert.DeserializeObject<NewsForm.Returned>(this.json);
            if (item.ret[0].IndexOf("SUCCESS") == -1 || item.data.items.kjava_activity_area.Length == 0)
            {
                Cursor.Current = Cursors.Default;
                return;
            }
            // The images load on another thread so the UI thread stays free during the downloads.
            this.items = item.data.items.kjava_activity_area;
            Thread th = new Thread(new ThreadStart(LoadImage));
            th.Name = "Load Image";
            th.IsBackground = true;
            th.Start();
        }

        private void LoadImage()
        {
            // Slots whose download fails stay null.
            this.image = new Image[this.items.Length];
            for (int i = 0; i < this.items.Length; i++)
            {
                Stream st = null;
                try
                {
                    HttpWebRequest request = WebRequest.Create(this.items[i].picUrl) as HttpWebRequest;
                    st = request.GetResponse().GetResponseStream();
                    this.image[i] = new Bitmap(st);
                    st.Close();
                }
                catch (System.Exception)
                {
                    if (st != null)
                        st.Close();
                    // Skips the step below, so if the first picture fails nothing is shown until
                    // the rotation moves to the next entry.
                    continue;
                }
                // The first picture appears as soon as it arrives, without waiting for the rest of
                // the downloads.
                if (i == 0)
                {
                    this.curItemsIndex = i;
                    if (this.IsHandleCreated)
                        this.Invoke(new MethodInvoker(InitImage));
                }
            }
            // The rotation clock starts only after every download has been tried, so the first
            // change comes at least 10 seconds later.
            this.dImage = DateTime.Now;
            this.tImage = new Thread(new ThreadStart(UpdateImage));
            tImage.Name = "Update Image";
            this.tImage.IsBackground = true;
            this.tImage.Start();
        }

        private void UpdateImage()
        {
            // The rotation ends with the form, whose handle is gone once it is closed.
            while (this.IsHandleCreated)
            {
                // Checks every 5 seconds and changes the banner once more than 10 seconds have
                // passed, so changes come roughly every 10 to 15 seconds, and only while the form
                // is active.
                if ((DateTime.Now.CompareTo(this.dImage.AddSeconds(10D)) > 0) && this.isShowed)
                {
                    this.dImage = DateTime.Now;
                    // Wraps around; with 3 entries the index runs 0, 1, 2, 0.
                    if (this.curItemsIndex + 1 < this.items.Length)
                    {
                        this.curItemsIndex++;
                    }
                    else
                    {
                        this.curItemsIndex = 0;
                    }
                    // Invoke blocks this thread until InitImage has run on the UI thread.
                    this.Invoke(new MethodInvoker(InitImage));
                    Thread.Sleep(5000);
                }
                else
                {
                    Thread.Sleep(5000);
                }
            }
        }

        private void InitImage()
        {           
            this.SuspendLayout();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            // A slot left null by a failed download clears the picture, while its url still
            // becomes the tap target.
            PB_show.Image = this.image[this.curItemsIndex];
            // The picture and its url come from the same index, so a tap opens the banner that is
            // on screen.
            this.curItemsUrl = this.items[this.curItemsIndex].url;
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);
            // Ends the wait cursor set in InitShow.
            Cursor.Current = Cursors.Default;
        }
        #region 逾时退出
        /// <summary>
        /// Polls once a second until exitEnableTime has passed, then enables Exit on the UI thread
        /// and ends.
        /// </summary>
        private void time()
        {
            while (true)
            {
                // The loop ends after one Invoke, so Exit is enabled only once.
                if (DateTime.Now.CompareTo(exitEnableTime) > 0)
                {
                    if (this.IsHandleCreated)
                        this.Invoke(new MethodInvoke(ExitIsEnable));
                    return; 
                }                
                Thread.Sleep(1000);
            }
        }

        private void ExitIsEnable()
        {
            this.menuItemExit.Enabled = true;
        }
        #endregion
        #region 图片按钮点击事件
        void button_hot_Click(object sender, EventArgs e)
        {
            // Each button opens its form as a modal dialog, which blocks this handler until that
            // form closes.
            Cursor.Current = Cursors.WaitCursor;
            // Opens HotForm with the fixed id "97".
            new HotForm("97").ShowDialog(); 
        }

        //bmcz 按钮触发事件
        void button_charge_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            new LotteryForm("http://zc.m.norvalia.com/index.htm").ShowDialog();  
        }

        //cp 按钮触发事件
        void button_lottery_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            new LotteryForm("http://caipiao.wap.norvalia.com/lottery/wap/index.htm").ShowDialog();  
        }

        //分类 按钮触发事件
        void button_category_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            new CategoryForm().ShowDialog();  
        }

        //新活动 按钮触发事件
        void button_new_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // NewsForm gets 7 here and 5 from button_single_Click.
            new NewsForm(7).ShowDialog();  
        }


        //聚划算(...) 按钮触发事件
        void button_ju_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            new LotteryForm("http://wtm.m.norvalia.com/jhs/small_pic_item_list.htm").ShowDialog();  
        }

        //单品促销(...) 按钮触发事件
        void button_single_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            new NewsForm(5).ShowDialog();  
        }

        void button_shop_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            new LotteryForm("http://shop.m.norvalia.com/shop/shop_search.htm").ShowDialog();  
        }
        #endregion

        #region 搜索
        void button_search_Click(object sender, EventArgs e)
        {
            // An empty box shows a prompt and nothing is opened.
            if (this.textBox_searchFor.Text != "")
            {
                // The text goes into the query as UTF-8, percent-encoded.
                string str = Uri.EscapeDataString(this.textBox_searchFor.Text);
                Cursor.Current = Cursors.WaitCursor;
                new LotteryForm("http://s.m.norvalia.com/search.htm?q=" + str).ShowDialog();  
            }
            else
            {
                MessageBox.Show("请在输入框输入搜索文字.");
            }
        }
        #endregion
        #region 物流 收藏 首页之间切换方式
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the selected tab's browser loads its page and the other is set to about:blank,
            // so after any switch at most one of the two browsers holds a page.
            switch (this.tabControl1.SelectedIndex)
            {
                case 0:
                    // Returning to the home tab blanks both browsers.
                    this.webBrowser1.Url = new System.Uri("about:blank");
                    this.webBrowser2.Url = new System.Uri("about:blank");
                    break;
                case 1:
                    this.webBrowser2.Url = new System.Uri("about:blank");
                    this.webBrowser1.Url = new Uri("http://wap.norvalia.com/trade/bought_item_lists.htm?sprefer=syjb01&status_id=5");
                    break;
                case 2:
                    this.webBrowser1.Url = new System.Uri("about:blank");
                    this.webBrowser2.Url = new Uri("http://favorite.wap.norvalia.com/favorite/my_collect_list.htm?sprefer=syg904");
                    break;
                default:
                    break;
            }
        }
        #endregion
        private void textBox_searchFor_GotFocus(object sender, EventArgs e)
        {
            // Shows the soft keyboard while the search box has focus.
            this.inputPanel1.Enabled = true;
        }

        private void textBox_searchFor_Validated(object sender, EventArgs e)
        {
            // Hides the keyboard once focus has left the box and validation is done.
            this.inputPanel1.Enabled = false;
        }

        private void inputPanel1_EnabledChanged(object sender, EventArgs e)
        {
            // Whenever the keyboard closes, focus moves to the search button, so the next tap on
            // the box raises GotFocus again.
            if (!this.inputPanel1.Enabled)
            {
                this.BUC_search.Focus();
            }
        }

        private void menuItemHelpAbout_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            new HelpAboutForm().ShowDialog();  
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Ends the message loop, and with it the background threads.
            Application.Exit();
        }

        private void HomeForm_Resize(object sender, EventArgs e)
        {
            // Every resize puts the screen back to the Angle0 orientation.
            HomeForm.SetOrientation(ScreenOrientation.Angle0);
        }

        public static void SetOrientation(ScreenOrientation so)
        {
            try
            {
                // If setting the orientation throws, the message and stack trace go to the console
                // and the form carries on.
                SystemSettings.ScreenOrientation = so;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message+ "0x0x0" + e.StackTrace);
            }
        }

        private void HomeForm_Activated(object sender, EventArgs e)
        {
            // Lets UpdateImage resume changing the banner.
            this.isShowed = true;
        }

        private void HomeForm_Deactivate(object sender, EventArgs e)
        {
            // Set while a dialog opened from this form, or another window, is active, so the
            // banner stays still.
            this.isShowed = false;
        }
    }   
}
