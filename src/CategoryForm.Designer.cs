namespace NorvaLia.WM6
{
    partial class CategoryForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenuCategory;
        private System.Windows.Forms.MenuItem menuItemUp;
        private System.Windows.Forms.MenuItem menuItemHome;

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
            this.mainMenuCategory = new System.Windows.Forms.MainMenu();
            this.menuItemUp = new System.Windows.Forms.MenuItem();
            this.menuItemHome = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // mainMenuCategory
            // 
            this.mainMenuCategory.MenuItems.Add(this.menuItemUp);
            this.mainMenuCategory.MenuItems.Add(this.menuItemHome);
            // 
            // menuItemUp
            // 
            this.menuItemUp.Enabled = false;
            this.menuItemUp.Text = "上一级菜单";
            this.menuItemUp.Click += new System.EventHandler(this.menuItemUp_Click);
            // 
            // menuItemHome
            // 
            this.menuItemHome.Enabled = false;
            this.menuItemHome.Text = "根目录";
            this.menuItemHome.Click += new System.EventHandler(this.menuItemHome_Click);
            // 
            // CategoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Menu = this.mainMenuCategory;
            this.Name = "CategoryForm";
            this.Resize += new System.EventHandler(this.CategoryForm_Resize);
            this.ResumeLayout(false);
        }
    }
}
