/*
 * Shows fixed version text in a read-only text box and keeps the screen in portrait on resize.
 */
using System;
using System.Windows.Forms;

namespace NorvaLia.WM6
{
    public partial class HelpAboutForm : Form
    {
        public const string help = "";
        public const string about = "";
        /// <summary>
        /// The text placed in the text box when the form is built.
        /// </summary>
        public string text = "掌上商城\r\nVersion 1.1.1.2(Build 2011.8.2)\r\n©2011 示例科技有限公司\r\n\r\n";
        public HelpAboutForm()
        {
            InitializeComponent();
            this.textBox1.Text=text;
            Cursor.Current = Cursors.Default;
        }

        private void HelpAboutForm_Resize(object sender, EventArgs e)
        {
            HomeForm.SetOrientation(Microsoft.WindowsCE.Forms.ScreenOrientation.Angle0);
        }

    }
}
