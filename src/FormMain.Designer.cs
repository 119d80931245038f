#pragma warning disable 1591

namespace SmartEye
{
    partial class FormMain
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
            this.components = new System.ComponentModel.Container();
            this.flowItems = new System.Windows.Forms.FlowLayoutPanel();
            this.lbl_status = new System.Windows.Forms.Label();
            this.timerClearStatus = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // flowItems
            // 
            this.flowItems.AutoScroll = true;
            this.flowItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowItems.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowItems.Location = new System.Drawing.Point(0, 0);
            this.flowItems.Name = "flowItems";
            this.flowItems.Size = new System.Drawing.Size(584, 537);
            this.flowItems.TabIndex = 0;
            this.flowItems.WrapContents = false;
            // 
            // lbl_status
            // 
            this.lbl_status.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lbl_status.Location = new System.Drawing.Point(0, 537);
            this.lbl_status.Name = "lbl_status";
            this.lbl_status.Size = new System.Drawing.Size(584, 24);
            this.lbl_status.TabIndex = 1;
            this.lbl_status.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timerClearStatus
            // 
            this.timerClearStatus.Tick += new System.EventHandler(this.timerClearStatus_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 561);
            this.Controls.Add(this.flowItems);
            this.Controls.Add(this.lbl_status);
            this.Name = "FormMain";
            this.Text = "Khách ra vào";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.FlowLayoutPanel flowItems;
        private System.Windows.Forms.Label lbl_status;
        private System.Windows.Forms.Timer timerClearStatus;
    }
}

#pragma warning restore 1591
