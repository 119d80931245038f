using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using SmartEye.UC;
using Stubs;
using TGMTcs;

namespace SmartEye
{
    /// <summary>
    /// The main window: the cards of the recognised visitors, newest on top, and a status line.
    /// Its fields hold no WPF type, so that it opens where WPF is missing.
    /// </summary>
    public partial class FormMain : Form
    {
        private static FormMain instance;
        private FolderCamera camera;
        private int count;

        public FormMain()
        {
            InitializeComponent();
        }

        public static FormMain GetInstance()
        {
            if (instance == null) instance = new FormMain();
            return instance;
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            camera = new FolderCamera(Program.camera, OnFrame);
            camera.Start();
        }

        /// <summary>Runs on the camera's thread, one frame after the other.</summary>
        private void OnFrame(Bitmap frame, Rectangle face)
        {
            if (Program.isFaceBankBusy.IsSet) return;
            bool cloud = Program.enableCloud;
            // the flag guards the local face bank only
            if (!cloud) Program.isFaceBankBusy.Set(true);
            BeginInvoke((Action)(() =>
            {
                try
                {
                    ShowFrame(frame, face, cloud);
                }
                catch (Exception ex)
                {
                    Program.isFaceBankBusy.Set(false);
                    PrintError(ex.Message);
                }
            }));
        }

        private void ShowFrame(Bitmap frame, Rectangle face, bool cloud)
        {
            UCresultWPF item = new UCresultWPF();
            item._bmpFrame = frame;
            item._bmpFace = frame.Clone(face, frame.PixelFormat);
            item._rectDraw = face;
            using (Bitmap thumb = TGMTimage.ResizeBitmapByHeight(frame, 150))
                item.UpdateDetails(thumb, ++count, 0);
            if (cloud)
                item.SendFaceToServer();
            else
                item.Recognize();
        }

        /// <summary>Shows the card at the top of the list, once.</summary>
        public void AddItem(UCresultWPF item)
        {
            foreach (ElementHost shown in flowItems.Controls)
                if (shown.Child == item) return;
            ElementHost host = new ElementHost { Child = item, Width = flowItems.ClientSize.Width - 25, Height = 170 };
            flowItems.Controls.Add(host);
            flowItems.Controls.SetChildIndex(host, 0);
        }

        public void UpdateAllPersonItems(string personID)
        {
            Person person = PersonMgr.GetPerson(personID);
            foreach (ElementHost host in flowItems.Controls)
                ((UCresultWPF)host.Child).UpdatePersonDisplay(person);
        }

        public void PrintMessage(string text)
        {
            Print(text, Color.Black, 0);
        }

        public void PrintSuccess(string text)
        {
            Print(text, Color.Green, 0);
        }

        /// <summary>With ms above 0 the text is cleared after that many ms.</summary>
        public void PrintError(string text, int ms = 0)
        {
            Print(text, Color.Red, ms);
        }

        private void Print(string text, Color color, int ms)
        {
            timerClearStatus.Stop();
            lbl_status.ForeColor = color;
            lbl_status.Text = text;
            if (ms <= 0) return;
            timerClearStatus.Interval = ms;
            timerClearStatus.Start();
        }

        private void timerClearStatus_Tick(object sender, EventArgs e)
        {
            timerClearStatus.Stop();
            lbl_status.Text = "";
        }
    }
}
