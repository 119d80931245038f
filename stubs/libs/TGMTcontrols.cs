// Stand-in for the outside library TGMTcontrols: DangerButton is a plain WinForms button that
// shows Icon as its image. Its look-only properties (colours, radius, stroke) are kept, not drawn.
using System.Drawing;
using System.Windows.Forms;

namespace TGMTcontrols
{
    public class DangerButton : Button
    {
        public Color Active1 { get; set; }
        public Color Active2 { get; set; }
        public Color Inactive1 { get; set; }
        public Color Inactive2 { get; set; }
        public Color StrokeColor { get; set; }
        public int Stroke { get; set; }
        public int Radius { get; set; }
        public bool Transparency { get; set; }
        public Point ImageLocation { get; set; }
        public Size ImageSize { get; set; }

        public Image Icon
        {
            get { return Image; }
            set { Image = value; }
        }
    }
}
