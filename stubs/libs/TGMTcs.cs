// Stand-in for the outside library TGMTcs (image, drawing, sound, online and speech helpers),
// which is not to be had here: only the members the program calls, doing their work with
// System.Drawing, System.Media and HttpClient. There is no speech service: TTS writes the phrase
// it would speak to the console.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Net.Http;
using System.Text;

namespace TGMTcs
{
    public static class TGMTimage
    {
        public static Bitmap ResizeBitmapByWidth(Bitmap bmp, int width)
        {
            return new Bitmap(bmp, width, Math.Max(1, bmp.Height * width / bmp.Width));
        }

        public static Bitmap ResizeBitmapByHeight(Bitmap bmp, int height)
        {
            return new Bitmap(bmp, Math.Max(1, bmp.Width * height / bmp.Height), height);
        }

        /// <summary>JPEG bytes of the image as base64.</summary>
        public static string ImageToBase64(this Image image)
        {
            using (var memory = new MemoryStream())
            {
                image.Save(memory, ImageFormat.Jpeg);
                return Convert.ToBase64String(memory.ToArray());
            }
        }
    }

    public static class TGMTdraw
    {
        /// <summary>Draws the rectangle on the bitmap; filled paints its inside too.</summary>
        public static void DrawRectangle(Bitmap bmp, Rectangle rect, Color color, bool filled, int thickness)
        {
            using (Graphics g = Graphics.FromImage(bmp))
            using (var pen = new Pen(color, thickness))
            {
                if (filled)
                {
                    using (var brush = new SolidBrush(color)) g.FillRectangle(brush, rect);
                }
                g.DrawRectangle(pen, rect);
            }
        }
    }

    public static class TGMTsound
    {
        /// <summary>Plays a .wav file without waiting for it to end.</summary>
        public static void PlaySoundAsync(string path)
        {
            new SoundPlayer(path).Play();
        }
    }

    public static class TGMTonline
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Posts the values as a form and returns at once; the callback gets the status code and
        /// the body of the reply, or status 0 and the error when no reply comes.
        /// </summary>
        public static async void SendPOSTrequest(string url, Dictionary<string, string> values, Action<int, string> callback)
        {
            // FormUrlEncodedContent refuses long values (a face as base64) on .NET Framework.
            string form = string.Join("&", values.Select(v => WebUtility.UrlEncode(v.Key) + "=" + WebUtility.UrlEncode(v.Value)));
            int statusCode = 0;
            string body;
            try
            {
                HttpResponseMessage reply = await client.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded"));
                statusCode = (int)reply.StatusCode;
                body = await reply.Content.ReadAsStringAsync();
            }
            catch (Exception e)
            {
                body = e.Message;
            }
            callback(statusCode, body);
        }
    }

    public class TTS
    {
        static TTS instance;

        public static TTS GetInstance()
        {
            if (instance == null) instance = new TTS();
            return instance;
        }

        public void PlayTtsAsync(string text)
        {
            Console.WriteLine("TTS: " + text);
        }
    }
}
