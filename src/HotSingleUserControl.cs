/*
 * A product tile with a picture, a name, prices and a tag. Tapping the picture or the tile opens
 * the item's page, built from the id, in a modal LotteryForm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NorvaLia.WM6
{
    public partial class HotSingleUserControl : UserControl 
    {
        private HotSingleUserControl()
        {
            InitializeComponent();
           
        }

        public HotSingleUserControl(Image pic, string name, string r_price, string price,string modify,string id)
        {
            InitializeComponent();
            mId = id;
            // A null picture falls back to the error image from the resources.
            if (pic != null)
            {
                this.pictureBox_pic.Image = pic;
            }
            else
            {
                pictureBox_pic.Image = Properties.Resources.error;
            }
            this.label_name.Text = name;
            bool hasPrice=false;
            // A non-empty price selects the two-row layout: r_price is shown struck through on
            // top, with the price beside the tag. Without a price, the struck label is hidden and
            // r_price moves up into the price label at y = 95.
            if (price != null && !price.Equals(""))
            {
                this.label_rPrice.Text = r_price;
                hasPrice = true;
            }
            else
            {
                this.label_rPrice.Visible = false;
            }
            if (modify != null && !modify.Equals(""))
            {
                this.label_modify.Text = modify;
                // Only this exact tag keeps its text, in white on orange-red. Any other non-empty
                // tag is replaced by a fixed gray label 36 px wide, the same as an empty tag.
                if (modify.Equals("手机专享"))
                {
                    this.label_modify.ForeColor = Color.White;
                    this.label_modify.BackColor = Color.OrangeRed;
                    label_modify.Size = new Size(46, 10);
                }
                else
                {
                    this.label_modify.Text = "一口价";
                    this.label_modify.ForeColor = Color.Gray;
                    label_modify.Size = new Size(36, 10);
                }
            }
            else
            {
                this.label_modify.Text = "一口价";
                this.label_modify.ForeColor = Color.Gray;
                label_modify.Size = new Size(36, 10);
            }
            if (hasPrice)
            {
                this.label_price.Text = price;
            }
            else 
            {
                label_modify.Location = new Point(0, 95);
                label_price.Location = new Point(36, 95);
                label_price.Size = new Size(64, 10);
                label_price.Text=r_price;
            }
        }

        private void HotSingleUserControl_Click(object sender, EventArgs e)
        {
            string url = "http://a.m.norvalia.com/i" +  mId+".htm";
            Cursor.Current = Cursors.WaitCursor;
           // The using block disposes the dialog once it closes.
           using (LotteryForm lottery = new LotteryForm(url))
           {
               lottery.ShowDialog();
           }
        }
    }
}
