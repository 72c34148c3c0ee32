/*
 * Shows a picture-box button that displays images[0] at rest and briefly swaps to images[1] when
 * clicked. Clicks on the control and on its docked picture box go to the same handler, which
 * repaints around a 100 ms sleep.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;


namespace NorvaLia.WM6
{
    //上一页，下一页，刷新按钮的设计
    public class ButtonUserControl:UserControl
    {
        private System.ComponentModel.IContainer components;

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
            this.pic = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pic
            // 
            this.pic.Dock = System.Windows.Forms.DockStyle.Top;
            this.pic.Location = new System.Drawing.Point(0, 0);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(116, 20);
            this.pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pic.Click += new System.EventHandler(this.ButtonUserControl_Click);
            // 
            // ButtonUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pic);
            this.Name = "ButtonUserControl";
            this.Size = new System.Drawing.Size(116, 20);
            this.Click += new System.EventHandler(this.ButtonUserControl_Click);
            this.ResumeLayout(false);

        }

        public System.Windows.Forms.PictureBox Pic
        {
            get { return pic; }
            set { pic = value; }
        }
        private System.Windows.Forms.PictureBox pic;

        public System.Drawing.Bitmap[] Images
        {
            get { return images; }
            set { images = value; }
        }
        private System.Drawing.Bitmap[] images;

        public ButtonUserControl(Bitmap[] image)
        {
            InitializeComponent();
            images = image;
            // Images must hold at least two bitmaps before any click. The parameterless
            // constructor leaves it null, so it must then be set through the Images property.
            pic.Image = images[0];
        }

        public ButtonUserControl(){
            InitializeComponent();
        }

        //上一页，下一页，刷新按钮按下去的时候的图片变换
        private void ButtonUserControl_Click(object sender, EventArgs e)
        {
            pic.Image = images[1];
            this.Refresh();
            // Refresh paints the pressed image before the UI thread blocks. Without it, the image
            // would switch back before any repaint happened.
            Thread.Sleep(100);
            pic.Image = images[0];
            this.Refresh();
        }
    }
}
