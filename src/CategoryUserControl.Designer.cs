namespace NorvaLia.WM6
{
    partial class CategoryUserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label name;
        private System.Windows.Forms.PictureBox pictureBoxBack;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoryUserControl));
            this.name = new System.Windows.Forms.Label();
            this.pictureBoxBack = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // name
            // 
            this.name.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.name.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.name.Location = new System.Drawing.Point(5, 10);
            this.name.Name = "name";
            this.name.Size = new System.Drawing.Size(187, 20);
            this.name.Text = "name";
            this.name.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.name.Click += new System.EventHandler(this.pictureBoxBack_Click);
            // 
            // pictureBoxBack
            // 
            this.pictureBoxBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxBack.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxBack.Image")));
            this.pictureBoxBack.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxBack.Name = "pictureBoxBack";
            this.pictureBoxBack.Size = new System.Drawing.Size(212, 40);
            this.pictureBoxBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxBack.Click += new System.EventHandler(this.pictureBoxBack_Click);
            // 
            // CategoryUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.name);
            this.Controls.Add(this.pictureBoxBack);
            this.Name = "CategoryUserControl";
            this.Size = new System.Drawing.Size(212, 40);
            this.Click += new System.EventHandler(this.CategoryUserControl_Click);
            this.ResumeLayout(false);
        }
    }
}
