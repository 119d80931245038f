/*
 * Shows one person in a single reused dialog. ShowDialog(Person) fills the ID label, name box,
 * group list and sample tiles, then opens modally, and the Save button writes the edits back to
 * that person's JSON file. The group list holds "none" at index 0, so list index i stands for
 * PersonGroupMgr.groups[i - 1]. DeleteSample removes a sample file and its tile, and the face bank
 * drops the missing file on its next Recognize.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SmartEye.UC;

namespace SmartEye
{
    /// <summary>Edits a person's name and group and shows the person's samples.</summary>
    public partial class PopupPerson : Form
    {
        private static PopupPerson instance;
        private Person person;

        public PopupPerson()
        {
            InitializeComponent();
        }

        public static PopupPerson GetInstance()
        {
            if (instance == null) instance = new PopupPerson();
            return instance;
        }

        public DialogResult ShowDialog(Person person)
        {
            this.person = person;
            lbl_personID.Text = person.personID;
            txt_fullName.Text = person.fullName;

            cb_group.Items.Clear();
            cb_group.Items.Add("none");
            // "none" is selected first, so an empty group id, or one that matches no group, shows
            // as none.
            cb_group.SelectedIndex = 0;
            foreach (PersonGroup pg in PersonGroupMgr.groups)
            {
                cb_group.Items.Add(pg.name);
                // With groups A and B and the person in B, B is added at index 2 and that becomes
                // the selection.
                if (pg.id == person.personGroup_id) cb_group.SelectedIndex = cb_group.Items.Count - 1;
            }

            while (flowSamples.Controls.Count > 0) flowSamples.Controls[0].Dispose();
            string sampleDir = Path.Combine(Program.saveDir, person.personID, "sample");
            if (Directory.Exists(sampleDir))
            {
                foreach (string path in Directory.GetFiles(sampleDir))
                {
                    UCsample sample = new UCsample();
                    sample.framePath = path;
                    // Tiles are numbered 0, 1, 2 in the order the files are listed.
                    sample.index = flowSamples.Controls.Count;
                    // a copy, so that the file is not locked and can be deleted
                    using (Image image = Image.FromFile(path)) sample.picImage.Image = new Bitmap(image);
                    flowSamples.Controls.Add(sample);
                }
            }
            return ShowDialog();
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            person.fullName = txt_fullName.Text;
            // Selected index 2 maps to groups[1]; index 0 ("none") stores an empty id.
            person.personGroup_id = cb_group.SelectedIndex > 0 ? PersonGroupMgr.groups[cb_group.SelectedIndex - 1].id : "";
            person.Save();
        }

        /// <summary>Deletes the sample file, so the face bank no longer matches it, and its tile.</summary>
        public void DeleteSample(string framePath)
        {
            File.Delete(framePath);
            foreach (UCsample sample in flowSamples.Controls)
            {
                if (sample.framePath != framePath) continue;
                // Disposing the tile removes it from the panel, which changes the collection under
                // the foreach, so the loop must return at once.
                sample.Dispose();
                return;
            }
        }
    }
}
