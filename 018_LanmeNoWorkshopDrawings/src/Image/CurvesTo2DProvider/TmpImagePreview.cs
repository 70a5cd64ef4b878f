/*
 * A plain window showing one generated image, for trying the image generator out.
 */
using System.Windows.Forms;

namespace LanmeNo.WorkshopDrawings.Image.CurvesTo2DProvider
{
    public class TmpImagePreview : Form
    {
        public PictureBox pictureBox1;

        public TmpImagePreview()
        {
            pictureBox1 = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            Controls.Add(pictureBox1);
            Text = "Image preview";
        }
    }
}
