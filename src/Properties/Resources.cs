using System.Drawing;
using System.IO;

namespace SmartEye.Properties
{
    /// <summary>
    /// The program's images, embedded from Properties/*.png. The art is missing: each is a blank
    /// placeholder, a plain square of its colour.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap cloud_gray { get { return Load("cloud_gray"); } }
        internal static Bitmap cloud_green { get { return Load("cloud_green"); } }
        internal static Bitmap cloud_red { get { return Load("cloud_red"); } }
        internal static Bitmap error_32 { get { return Load("error_32"); } }

        private static Bitmap Load(string name)
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("SmartEye.Properties." + name + ".png"))
            using (Image image = Image.FromStream(stream))
                return new Bitmap(image);
        }
    }
}
