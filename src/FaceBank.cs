// There is no face-recognition engine here, so the comparison in this face bank is a plain
// stand-in: two faces score the normalised correlation of their 16x16 grayscale thumbnails, as a
// percent. The same picture scores about 100 and unrelated pictures score low.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SmartEye
{
    /// <summary>What FaceBank.Recognize returns; personID is "" when nothing was recognised.</summary>
    public class Facial
    {
        public string personID = "";
        public float percent;
        public string error = "";
        public long elapsedMilisecond;
        /// <summary>Full path of the best-matching sample.</summary>
        public string similarPath = "";
    }

    public class FaceBank
    {
        const int thumbSize = 16;

        // full path of each sample file -> its person and its features
        private readonly Dictionary<string, Tuple<string, double[]>> samples = new Dictionary<string, Tuple<string, double[]>>();

        /// <summary>Loads the samples saved under Program.saveDir/personID/sample/.</summary>
        public FaceBank()
        {
            if (!Directory.Exists(Program.saveDir)) return;
            foreach (string personDir in Directory.GetDirectories(Program.saveDir))
            {
                string sampleDir = Path.Combine(personDir, "sample");
                if (!Directory.Exists(sampleDir)) continue;
                foreach (string path in Directory.GetFiles(sampleDir, "*.jpg"))
                {
                    using (var bmp = new Bitmap(path))
                        samples[path] = Tuple.Create(Path.GetFileName(personDir), Features(bmp));
                }
            }
        }

        /// <summary>Saves the face as a sample file of the person and adds it to the bank.</summary>
        public void AddSampleFace(string personID, Bitmap face)
        {
            string dir = Path.Combine(Program.saveDir, personID, "sample");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss.fff") + ".jpg");
            face.Save(path, ImageFormat.Jpeg);
            lock (samples) samples[path] = Tuple.Create(personID, Features(face));
        }

        /// <summary>
        /// Compares the face with every sample and returns the best person. When there is no
        /// sample, or the best score is under Program.percent, and autoAddNew is true, the face
        /// becomes a new person, returned with that low score.
        /// </summary>
        public Facial Recognize(Bitmap face, bool getSimilarPath, bool autoAddNew)
        {
            Stopwatch watch = Stopwatch.StartNew();
            double[] features = Features(face);
            Facial f = new Facial();
            string bestPath = null;
            double bestScore = double.MinValue;
            lock (samples)
            {
                foreach (string path in new List<string>(samples.Keys))
                {
                    // a deleted sample no longer matches
                    if (!File.Exists(path))
                    {
                        samples.Remove(path);
                        continue;
                    }
                    double score = 0;
                    double[] other = samples[path].Item2;
                    for (int i = 0; i < features.Length; i++) score += features[i] * other[i];
                    if (score > bestScore)
                    {
                        bestScore = score;
                        bestPath = path;
                    }
                }
                if (bestPath != null)
                {
                    f.personID = samples[bestPath].Item1;
                    f.percent = (float)Math.Round(Math.Max(0, bestScore) * 100, 2);
                    if (getSimilarPath) f.similarPath = bestPath;
                }
            }

            if ((bestPath == null || f.percent < Program.percent) && autoAddNew)
            {
                f.personID = Guid.NewGuid().ToString("N").Substring(0, 8);
                AddSampleFace(f.personID, face);
            }
            else if (bestPath == null)
            {
                f.error = "Chưa có ảnh mẫu nào trong kho khuôn mặt";
            }
            f.elapsedMilisecond = watch.ElapsedMilliseconds;
            return f;
        }

        /// <summary>The grayscale thumbnail, less its mean, scaled to length 1.</summary>
        private static double[] Features(Bitmap face)
        {
            double[] v = new double[thumbSize * thumbSize];
            using (var thumb = new Bitmap(face, thumbSize, thumbSize))
            {
                for (int y = 0; y < thumbSize; y++)
                    for (int x = 0; x < thumbSize; x++)
                    {
                        Color c = thumb.GetPixel(x, y);
                        v[y * thumbSize + x] = 0.299 * c.R + 0.587 * c.G + 0.114 * c.B;
                    }
            }
            double mean = 0, norm = 0;
            foreach (double d in v) mean += d / v.Length;
            for (int i = 0; i < v.Length; i++)
            {
                v[i] -= mean;
                norm += v[i] * v[i];
            }
            norm = Math.Sqrt(norm);
            // a plain picture has nothing to compare and stays all zero
            if (norm > 0)
                for (int i = 0; i < v.Length; i++) v[i] /= norm;
            return v;
        }
    }
}
