using System;
using System.IO;
using Newtonsoft.Json;

namespace SmartEye
{
    /// <summary>One visit; the image paths are relative to Program.saveDir.</summary>
    public class Appear
    {
        private static readonly object logLock = new object();

        public string personID;
        public string fullName;
        public string imagePath;
        public string framePath;
        public float percent;
        public DateTime timeAppear;
        public long elapsed;

        /// <summary>Appends the visit as one JSON line to Program.saveDir/appear.log.</summary>
        public void Save()
        {
            Directory.CreateDirectory(Program.saveDir);
            lock (logLock)
                File.AppendAllText(Path.Combine(Program.saveDir, "appear.log"), JsonConvert.SerializeObject(this) + Environment.NewLine);
        }
    }
}
