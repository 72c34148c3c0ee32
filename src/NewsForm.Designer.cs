namespace NorvaLia.WM6
{
    partial class NewsForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.MainMenu mainMenuNews;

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
            this.imageList1 = new System.Windows.Forms.ImageList();
            this.mainMenuNews = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(200, 50);
            // 
            // NewsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mainMenuNews;
            this.Name = "NewsForm";
            this.Resize += new System.EventHandler(this.NewsForm_Resize);
            this.ResumeLayout(false);
        }
    }
}
