#pragma warning disable 1591

namespace SmartEye
{
    partial class PopupPerson
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_personID = new System.Windows.Forms.Label();
            this.txt_fullName = new System.Windows.Forms.TextBox();
            this.cb_group = new System.Windows.Forms.ComboBox();
            this.flowSamples = new System.Windows.Forms.FlowLayoutPanel();
            this.btn_ok = new System.Windows.Forms.Button();
            this.btn_cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_personID
            // 
            this.lbl_personID.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.lbl_personID.Location = new System.Drawing.Point(12, 9);
            this.lbl_personID.Name = "lbl_personID";
            this.lbl_personID.Size = new System.Drawing.Size(300, 24);
            this.lbl_personID.TabIndex = 0;
            // 
            // txt_fullName
            // 
            this.txt_fullName.Location = new System.Drawing.Point(12, 40);
            this.txt_fullName.Name = "txt_fullName";
            this.txt_fullName.Size = new System.Drawing.Size(300, 20);
            this.txt_fullName.TabIndex = 1;
            // 
            // cb_group
            // 
            this.cb_group.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_group.Location = new System.Drawing.Point(12, 70);
            this.cb_group.Name = "cb_group";
            this.cb_group.Size = new System.Drawing.Size(300, 21);
            this.cb_group.TabIndex = 2;
            // 
            // flowSamples
            // 
            this.flowSamples.AutoScroll = true;
            this.flowSamples.Location = new System.Drawing.Point(12, 100);
            this.flowSamples.Name = "flowSamples";
            this.flowSamples.Size = new System.Drawing.Size(480, 320);
            this.flowSamples.TabIndex = 3;
            // 
            // btn_ok
            // 
            this.btn_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_ok.Location = new System.Drawing.Point(336, 430);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 26);
            this.btn_ok.TabIndex = 4;
            this.btn_ok.Text = "Lưu";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(417, 430);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 26);
            this.btn_cancel.TabIndex = 5;
            this.btn_cancel.Text = "Hủy";
            // 
            // PopupPerson
            // 
            this.AcceptButton = this.btn_ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(504, 468);
            this.Controls.Add(this.lbl_personID);
            this.Controls.Add(this.txt_fullName);
            this.Controls.Add(this.cb_group);
            this.Controls.Add(this.flowSamples);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.btn_cancel);
            this.Name = "PopupPerson";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Thông tin khách";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lbl_personID;
        private System.Windows.Forms.TextBox txt_fullName;
        private System.Windows.Forms.ComboBox cb_group;
        private System.Windows.Forms.FlowLayoutPanel flowSamples;
        private System.Windows.Forms.Button btn_ok;
        private System.Windows.Forms.Button btn_cancel;
    }
}

#pragma warning restore 1591
