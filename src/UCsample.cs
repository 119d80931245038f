/*
 * A WinForms thumbnail for one sample image, with framePath used as a full path. Delete asks for
 * confirmation, checks that the file exists, then passes the path to PopupPerson.DeleteSample. A
 * double-click opens the file, or reports that it is missing.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace SmartEye.UC
{
    public partial class UCsample : UserControl
    {
        public UCsample()
        {
            InitializeComponent();
        }

        public string framePath = "";
        public int index = -1;

        private void btn_delete_Click(object sender, EventArgs e)
        {
            if(MessageBox.Show("Bạn có chắc chắn muốn xóa không?", "Xóa ảnh", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                != DialogResult.Yes)
            {
                return;
            }
            if(!File.Exists(framePath))
            {
                MessageBox.Show("Không tìm thấy ảnh để xóa", "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // This control does not delete the file itself. It hands the path to the shared
            // PopupPerson instance.
            PopupPerson.GetInstance().DeleteSample(framePath);
        }

        private void picImage_DoubleClick(object sender, EventArgs e)
        {
            if (File.Exists(framePath))
                Process.Start(framePath);
            else
            {
                MessageBox.Show("Không tìm thấy ảnh", "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
