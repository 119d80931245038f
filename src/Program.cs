/*
 * Holds the program's settings and shared state as static fields. The static constructor reads
 * every setting from the app config once, before Main runs, and Main then loads the face bank from
 * saveDir and runs the single main window. BusyFlag lets FormMain skip camera frames while the
 * local face bank is busy.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace SmartEye
{
    public static class Program
    {
        public static FaceBank faceBank;
        public static readonly BusyFlag isFaceBankBusy = new BusyFlag();

        public static string saveDir, camera, sound_newAppear, sound_existAppear;
        public static bool autoAddNew, enableSound, enableVoice, enableCloud, enablePOSTrequest;
        public static float percent, percentAddSample;
        public static int session;
        public static string emailCloud, secretKey, url, postURL, postEmail, postSecret;

        static Program()
        {
            NameValueCollection s = ConfigurationManager.AppSettings;
            // A relative config path is taken from the program's folder, and an absolute one comes
            // back unchanged. A missing key gives null, and Path.Combine throws on it.
            Func<string, string> full = key => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, s[key]);
            // the card appends file names to saveDir
            saveDir = full("saveDir") + Path.DirectorySeparatorChar;
            camera = full("camera");
            sound_newAppear = full("sound_newAppear");
            sound_existAppear = full("sound_existAppear");
            // bool.Parse accepts only "true" or "false" in any case, so any other value stops
            // startup.
            autoAddNew = bool.Parse(s["autoAddNew"]);
            enableSound = bool.Parse(s["enableSound"]);
            enableVoice = bool.Parse(s["enableVoice"]);
            enableCloud = bool.Parse(s["enableCloud"]);
            enablePOSTrequest = bool.Parse(s["enablePOSTrequest"]);
            // With InvariantCulture, "75.5" reads as 75.5 on every locale. The value is compared
            // with scores from 0 to 100.
            percent = float.Parse(s["percent"], CultureInfo.InvariantCulture);
            percentAddSample = float.Parse(s["percentAddSample"], CultureInfo.InvariantCulture);
            session = int.Parse(s["session"]);
            emailCloud = s["emailCloud"];
            secretKey = s["secretKey"];
            url = s["url"];
            postURL = s["postURL"];
            postEmail = s["postEmail"];
            postSecret = s["postSecret"];
        }

        [STAThread]
        static void Main()
        {
            // the sound paths of the groups are relative to the program
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The face bank is built after the working directory is set and before the window
            // opens.
            faceBank = new FaceBank();
            Application.EnableVisualStyles();
            Application.Run(FormMain.GetInstance());
        }
    }

    /// <summary>A flag that one thread sets and others read.</summary>
    public class BusyFlag
    {
        /// <summary>
        /// volatile makes a write on one thread visible to reads on other threads without a lock.
        /// </summary>
        private volatile bool value;

        public bool IsSet { get { return value; } }

        public void Set(bool value)
        {
            this.value = value;
        }
    }
}
