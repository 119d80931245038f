// Stand-in for the camera and the face detector, neither of which is to be had here. It watches a
// folder and hands each picture file put there as one frame, once; the face's box is the whole
// picture.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

namespace Stubs
{
    public class FolderCamera
    {
        readonly string folder;
        readonly Action<Bitmap, Rectangle> onFrame;
        readonly HashSet<string> seen = new HashSet<string>();

        public FolderCamera(string folder, Action<Bitmap, Rectangle> onFrame)
        {
            this.folder = folder;
            this.onFrame = onFrame;
        }

        public void Start()
        {
            Directory.CreateDirectory(folder);
            new Thread(Watch) { IsBackground = true }.Start();
        }

        void Watch()
        {
            while (true)
            {
                foreach (string path in Directory.GetFiles(folder))
                {
                    if (seen.Contains(path)) continue;
                    Bitmap frame;
                    try
                    {
                        using (Image image = Image.FromFile(path)) frame = new Bitmap(image);
                    }
                    catch (Exception)
                    {
                        // not a picture, or still being written: tried again on the next pass
                        continue;
                    }
                    seen.Add(path);
                    onFrame(frame, new Rectangle(0, 0, frame.Width, frame.Height));
                }
                Thread.Sleep(500);
            }
        }
    }
}
