/*
 * A tappable row made of a name label over a stretched background picture. Taps on either child
 * are raised again as the control's own Click, so owners subscribe to a single event. The
 * control's own Click handler flashes a pressed look for 100 ms. The default constructor uses a
 * built-in normal/pressed image pair; the other takes the pair and the label colour from the
 * caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace NorvaLia.WM6
{
    public partial class CategoryUserControl : UserControl
    {
        #region 属性
        /// <summary>
        /// Free text set by the owner and read back when the row is tapped.
        /// </summary>
        private string index;
        public string Index
        {
            get { return index; }
            set { index = value; }
        }
        /// <summary>
        /// item text
        /// </summary>
        public string ItemName
        {
            get
            {
                return name.Text;
            }
            set
            {
                this.name.Text = value;
            }
        }
        /// <summary>
        /// background
        /// </summary>
        public Image BackImage
        {
            get
            {
                return pictureBoxBack.Image;
            }
            set
            {
                pictureBoxBack.Image = value;
            }
        }
        //back picture
        private Image[] backImage = new Image[2];

        //default text background color
        private Color textBackColor = Color.FromArgb(224, 224, 224);
        #endregion
        /// <summary>
        /// backImage is filled before InitializeComponent, but the picture shown first is the
        /// designer's resource image, not backImage[0].
        /// </summary>
        public CategoryUserControl()
        {
            backImage[0] = Properties.Resources.lmxf1;
            backImage[1] = Properties.Resources.lmxf2;
            InitializeComponent();
        }
        /// <summary>
        /// initialize
        /// </summary>
        /// <param name="images"></param>
        /// <param name="backColor"></param>
        public CategoryUserControl(Image[] images, Color backColor)
        {
            // images needs at least two entries: index 0 is the normal look and index 1 the
            // pressed look.
            this.backImage[0] = images[0];
            this.backImage[1] = images[1];
            InitializeComponent();

            this.pictureBoxBack.Image = backImage[0];
            this.textBackColor = backColor;
            this.name.BackColor = backColor;
        }
        //click event
        private void CategoryUserControl_Click(object sender, EventArgs e)
        {
            // The designer subscribes this handler before any owner does, so the flash finishes
            // before the owner's handler runs. Refresh forces a repaint, because Sleep blocks the
            // UI thread for 100 ms.
            setColor(Color.FromArgb(255, 160, 0));
            this.Refresh();
            Thread.Sleep(100);
            setColor(textBackColor);
            this.Refresh();
        }
        //a tap on the background or on the name is a tap on the row: raise the row's own Click
        private void pictureBoxBack_Click(object sender, EventArgs e)
        {
            // OnClick raises Click, which runs the flash and then any owner handlers.
            this.OnClick(e);
        }
        //set color
        private void setColor(Color color)
        {
            // The look is chosen by comparing with the resting colour: equal gives the normal
            // image and dark text, and anything else gives the pressed image and white text.
            this.name.BackColor = color;
            if (color.Equals(textBackColor))
            {
                this.BackImage = backImage[0];
                this.name.ForeColor = System.Drawing.SystemColors.ControlText;
            }
            else
            {
                this.BackImage = backImage[1];
                this.name.ForeColor = Color.White;

            }
        }
    }
}
