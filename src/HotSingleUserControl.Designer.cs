namespace NorvaLia.WM6
{
    partial class HotSingleUserControl
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.PictureBox pictureBox_pic;
        public System.Windows.Forms.Label label_name;
        public System.Windows.Forms.Label label_rPrice;
        public System.Windows.Forms.Label label_modify;
        public System.Windows.Forms.Label label_price;
        private string mId;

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
            this.pictureBox_pic = new System.Windows.Forms.PictureBox();
            this.label_name = new System.Windows.Forms.Label();
            this.label_rPrice = new System.Windows.Forms.Label();
            this.label_modify = new System.Windows.Forms.Label();
            this.label_price = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pictureBox_pic
            // 
            this.pictureBox_pic.Location = new System.Drawing.Point(10, 0);
            this.pictureBox_pic.Name = "pictureBox_pic";
            this.pictureBox_pic.Size = new System.Drawing.Size(80, 80);
            this.pictureBox_pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_pic.Click += new System.EventHandler(this.HotSingleUserControl_Click);
            // 
            // label_name
            // 
            this.label_name.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label_name.Location = new System.Drawing.Point(0, 80);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(100, 13);
            this.label_name.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_rPrice
            // 
            this.label_rPrice.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Strikeout);
            this.label_rPrice.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.label_rPrice.Location = new System.Drawing.Point(0, 95);
            this.label_rPrice.Name = "label_rPrice";
            this.label_rPrice.Size = new System.Drawing.Size(100, 10);
            this.label_rPrice.Text = "label1";
            // 
            // label_modify
            // 
            this.label_modify.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label_modify.Location = new System.Drawing.Point(0, 105);
            this.label_modify.Name = "label_modify";
            this.label_modify.Size = new System.Drawing.Size(46, 10);
            this.label_modify.Text = "手机专享";
            this.label_modify.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_price
            // 
            this.label_price.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label_price.ForeColor = System.Drawing.Color.OrangeRed;
            this.label_price.Location = new System.Drawing.Point(46, 105);
            this.label_price.Name = "label_price";
            this.label_price.Size = new System.Drawing.Size(54, 10);
            // 
            // HotSingleUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.label_price);
            this.Controls.Add(this.label_modify);
            this.Controls.Add(this.label_rPrice);
            this.Controls.Add(this.label_name);
            this.Controls.Add(this.pictureBox_pic);
            this.Name = "HotSingleUserControl";
            this.Size = new System.Drawing.Size(100, 115);
            this.Click += new System.EventHandler(this.HotSingleUserControl_Click);
            this.ResumeLayout(false);
        }
    }
}
