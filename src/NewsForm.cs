/*
 * Fetches a list of banner areas for a given type, downloads each banner picture and stacks the
 * pictures as tappable boxes. Init runs on a worker thread, builds the query and fetches the JSON,
 * then Invokes UpdateList on the UI thread. UpdateList checks the status and starts a second
 * thread, LoadImage, which downloads the pictures and Invokes UpdateImage to build the boxes. The
 * items and image arrays are shared between threads, and each is filled before the Invoke that
 * reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using ScreenOrientation = Microsoft.WindowsCE.Forms.ScreenOrientation;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Threading;

namespace NorvaLia.WM6
{
    public partial class NewsForm : Form
    {
        public const string ttid = "YOUR_TTID";
        public const string v = "kjava";
        public const string api = "com.norvalia.client.api.market.getAdsMainPage";     
        public const string uriHead = "http://api.m.norvalia.com/rest/api2.do";
        /// <summary>
        /// The quotes are escaped so they stay escaped inside the JSON string value built in Init.
        /// </summary>
        public const string areaCodes = "\\\"kjava_activity_area\\\"";
        /// <summary>
        /// Sent as the requested page size and also caps how many boxes UpdateImage creates.
        /// </summary>
        public const int pageSize = 20;
        private int type;
        public string data;

        public string uri ;
        public Area[] items;

        public string json; 
        public Image[] image;
        #region constructor
        public NewsForm(int type)
        {
            InitializeComponent(); 
            this.type = type;
            this.AutoScroll = true;
            this.CreateHandle();
            Thread thread = new Thread(new ThreadStart(Init));
            thread.Name = "Get Json Data";
            thread.Start();
        }
        #endregion
        //get json, fill return, update UI
        public void Init()
        {
            // The JSON is built by concatenation and placed directly in the query string.
            data = "{\"ttid\":\"" + ttid + "\",\"startIndex\":\"0\",\"PlateCode\":\"" + v + "\",\"pageSize\":\"" + pageSize + "\",\"areaCodes\":\"" + "[" + areaCodes + "]" + "\",\"type\":\"" + type.ToString() + "\"}";
            uri = uriHead + "?api=" + api + "&data=" + data;
            json=JsonClass.readJsonForNews(uri);
            // A closed form has lost its handle, and nothing is left to show the list on.
            if (this.IsHandleCreated)
                this.Invoke(new MethodInvoker(UpdateList));
        }
        //page update 
        private void UpdateList()
        {
            if (json.Substring(0, 5).Equals("error"))
            {
                JsonClass.showException(this, json.Substring(5).Trim());
                return;
            }
            Returned ret = JsonConvert.DeserializeObject<Returned>(json);
            // ret[0] must contain "SUCCESS"; otherwise its text is shown as the error.
            if (ret.ret[0].IndexOf("SUCCESS") == -1)
            {
                JsonClass.showException(this, ret.ret[0]);
                return;
            }
            this.items = ret.data.items.kjava_activity_area;
            Thread thread= new Thread (new ThreadStart(LoadImage));
            thread.Name ="Load Image";
            thread.Start();
        }
        //Load image thread have to do
        private void LoadImage()
        {
            // A failed download leaves image[i] null, so that box is drawn without a picture.
            image = new Image[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                Stream myStream = null;
                try
                {
                    // Each download has its own try block, so one failure does not stop the rest.
                    myStream = (WebRequest.Create(items[i].picUrl) as HttpWebRequest).GetResponse().GetResponseStream();
                    image[i] = new Bitmap(myStream);
                    myStream.Close();
                }
                catch (Exception)
                {
                    if (myStream != null)
                        myStream.Close();
                }
            }
            if (this.IsHandleCreated)
                this.Invoke(new MethodInvoker(UpdateImage));
        }
        private void UpdateImage()
        {
            this.SuspendLayout();
            // Boxes are 70 px apart; for example, i = 3 goes to y = 220. Items past pageSize get
            // no box.
            PictureBox[] pictureBox = new PictureBox[pageSize];
            for (int i = 0; i < items.Length; i++)
            {
                if (i < pageSize)
                {
                    pictureBox[i] = new PictureBox();
                    pictureBox[i].Location = new Point(5, 10 + i * 70);
                    pictureBox[i].Size = new Size(220, 60);
                    pictureBox[i].SizeMode = PictureBoxSizeMode.StretchImage;
                    pictureBox[i].Image = image[i];
                    pictureBox[i].Name = i.ToString();
            pictureBox[i].Click +=new EventHandler(NewsForm_Click);
                    Controls.Add(pictureBox[i]);
                }
            }
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ResumeLayout(false);
            Cursor.Current =Cursors.Default ;
        }
        private void NewsForm_Click(object sender, EventArgs e)
        {
            PictureBox temp = sender as PictureBox;
            if (temp != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                string url = items[int.Parse(temp.Name)].url;
                if (url.IndexOf("//") + 4 < url.Length)
                {
                    using (LotteryForm lottery = new LotteryForm(url))
                    {
                        lottery.ShowDialog();
                    }
                }
                else
                {
                    // The box's Name is its index into items.
                    new HotForm(items[int.Parse(temp.Name)].id).ShowDialog();
                }
            }
        }

        #region Class
        /// <summary>
        /// These classes mirror the reply JSON for Json.NET, so field names must match its keys.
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
            public Items items;
            public string serverTime;
        }
        public class Items
        {
            public Area[] kjava_activity_area;
        }
        public class Area
        {
            public string areaCode;
            public Data data;
            public string endDate;
            public string id;
            public string keyword;
            public string name;
            public string picUrl;
            public string pid;
            public string startDate;
            public string type;
            public string url;
            public string weight;
        }
        #endregion

        private void NewsForm_Resize(object sender, EventArgs e)
        {
            HomeForm.SetOrientation(ScreenOrientation.Angle0);
        }

        /// <summary>
        /// This nested delegate is the MethodInvoker type used by the Invoke calls in this class.
        /// </summary>
        private delegate void MethodInvoker();
    }
}
