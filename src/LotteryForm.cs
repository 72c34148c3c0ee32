/*
 * Hosts a web browser with back and forward menu items that move through its history only when
 * that is possible. The constructor appends device identifiers from HomeForm to the given address.
 * On closing, the sid value in the current URL is copied back to HomeForm.sid, and every resize
 * resets the screen orientation through HomeForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace NorvaLia.WM6
{
    //彩票form窗口设计
    public class LotteryForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.MainMenu mainMenuLottery;
        private System.Windows.Forms.MenuItem menuItem_back;
        private System.Windows.Forms.MenuItem menuItem_front;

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
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.mainMenuLottery = new System.Windows.Forms.MainMenu();
            this.menuItem_back = new System.Windows.Forms.MenuItem();
            this.menuItem_front = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(240, 268);
            this.webBrowser1.Url = new System.Uri("http://lottery.wap.example/lottery/wap/index.htm");
            // 
            // mainMenuLottery
            // 
            this.mainMenuLottery.MenuItems.Add(this.menuItem_back);
            this.mainMenuLottery.MenuItems.Add(this.menuItem_front);
            // 
            // menuItem_back
            // 
            this.menuItem_back.Text = "上一页";
            this.menuItem_back.Click += new EventHandler(menuItem_back_Click);
            // 
            // menuItem_front
            // 
            this.menuItem_front.Text = "下一页";
            this.menuItem_front.Click += new EventHandler(menuItem_front_Click);
            // 
            // LotteryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.webBrowser1);
            this.Menu = mainMenuLottery;
            this.Name = "LotteryForm";
            this.Closing += new CancelEventHandler(LotteryForm_Closing);
            this.Resize += new System.EventHandler(this.LotteryForm_Resize);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This is built from HomeForm's static imei and imsi when the form is created, so those
        /// values must be set first.
        /// </summary>
        String uriAdd = "ttid=YOUR_TTID&imei=" + NorvaLia.WM6.HomeForm.imei + "&imsi=" + NorvaLia.WM6.HomeForm.imsi + "&sid=t" + NorvaLia.WM6.HomeForm.imei;
        public LotteryForm(String uri)
        {
            InitializeComponent();
            // Picks the separator so the identifiers join any existing query: 'a.htm' becomes
            // 'a.htm?ttid=...', and 'a.htm?x=1' becomes 'a.htm?x=1&ttid=...'.
            if (uri.IndexOf("?") == -1)
                webBrowser1.Url = new Uri(uri + "?" + uriAdd);
            else
                webBrowser1.Url = new Uri(uri + "&" + uriAdd);

            this.webBrowser1.Refresh();
            Cursor.Current = Cursors.Default;
        }

        private void menuItem_back_Click(object sender, EventArgs e)
        {
            if (webBrowser1.CanGoBack)
                webBrowser1.GoBack();
        }

        private void menuItem_front_Click(object sender, EventArgs e)
        {
            if (webBrowser1.CanGoForward)
                webBrowser1.GoForward();
        }


        //彩票窗口关掉以后，取得彩票窗口中url中的sid交给主页，没有则置空
        private void LotteryForm_Closing(object sender, CancelEventArgs e)
        {
            if (this.webBrowser1 != null && this.webBrowser1.Url != null)
            {
                string url = webBrowser1.Url.ToString();
                // Everything after the first 'sid=' is taken, including any later parameters. A
                // URL without 'sid=' clears HomeForm.sid.
                int index = url.IndexOf("sid=");
                if (index != -1)
                    HomeForm.sid = url.Substring(index + 4);
                else
                    HomeForm.sid = "";
            }
        }

        //由于彩票代码的原因，会引起窗口大小的变化
        private void LotteryForm_Resize(object sender, EventArgs e)
        {
            HomeForm.SetOrientation(Microsoft.WindowsCE.Forms.ScreenOrientation.Angle0);
        }


    }
}
