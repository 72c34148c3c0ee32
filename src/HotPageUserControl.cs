/*
 * Builds one page of the home screen grid. Each entry of an s_PageInfo array becomes a
 * HotSingleUserControl, placed in two columns on a 240×268 control. Pages are filled only at
 * construction, since the parameterless constructor is private.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorvaLia.WM6
{
    //首页上面的，每一页的每个物品的控件封装
    public class HotPageUserControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        public struct s_PageInfo
        {
            public Image pic;
            public string name;
            public string rPrice;//原价
            public string price;//现价
            public string modify;
            public string id;
        }
        

        private HotSingleUserControl[] hsuc_Info;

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
            this.SuspendLayout();
            // 
            // HotPageUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Size = new System.Drawing.Size(240, 268);
            this.ResumeLayout(false);

        }

        private HotPageUserControl()//不开放
        {
            InitializeComponent();
        }

        public HotPageUserControl(s_PageInfo[] s_info, int length)
        {
            //添加一页
            this.Controls.Clear();//首先是清理
            InitializeComponent();
            
            // length must not exceed s_info.Length, and only the first length entries are shown.
            hsuc_Info = new HotSingleUserControl[length];
            for (int i = 0; i < length; i++)
            {
                hsuc_Info[i] = new HotSingleUserControl(s_info[i].pic, s_info[i].name, s_info[i].rPrice, s_info[i].price, s_info[i].modify, s_info[i].id);
                // Columns are 120 px apart and rows 130 px apart. For i = 3, x = 5 + 1*120 = 125
                // and y = 10 + 1*130 = 140.
                hsuc_Info[i].Location = new Point(5 + i % 2 * 120, 10 + i / 2 * 130);
                this.Controls.Add(hsuc_Info[i]);
            }
        }

    }
}
