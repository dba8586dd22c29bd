namespace AdvancedSenseXMUtility
{
    partial class UpdateSensorTips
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpdateSensorTips));
            this.timerInit = new System.Windows.Forms.Timer(this.components);
            this.labelStatus = new System.Windows.Forms.Label();
            this.timerDoTransfer = new System.Windows.Forms.Timer(this.components);
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timerStartTransfer = new System.Windows.Forms.Timer(this.components);
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelData = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // timerInit
            // 
            this.timerInit.Tick += new System.EventHandler(this.timerInit_Tick);
            // 
            // labelStatus
            // 
            this.labelStatus.Location = new System.Drawing.Point(34, 46);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(698, 42);
            this.labelStatus.TabIndex = 0;
            this.labelStatus.Text = "Initializing....";
            // 
            // timerDoTransfer
            // 
            this.timerDoTransfer.Tick += new System.EventHandler(this.timerDoTransfer_Tick);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(46, 383);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(699, 36);
            this.progressBar1.TabIndex = 1;
            // 
            // timerStartTransfer
            // 
            this.timerStartTransfer.Tick += new System.EventHandler(this.timerStartTransfer_Tick);
            // 
            // buttonClose
            // 
            this.buttonClose.Location = new System.Drawing.Point(617, 383);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(150, 55);
            this.buttonClose.TabIndex = 2;
            this.buttonClose.Text = "CLOSE";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Visible = false;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelData
            // 
            this.labelData.Location = new System.Drawing.Point(37, 191);
            this.labelData.Name = "labelData";
            this.labelData.Size = new System.Drawing.Size(708, 125);
            this.labelData.TabIndex = 3;
            this.labelData.Text = "Converting...";
            // 
            // UpdateSensorTips
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.labelData);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelStatus);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdateSensorTips";
            this.Text = "UpdateSensorTips";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpdateSensorTips_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Timer timerInit;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Timer timerDoTransfer;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer timerStartTransfer;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label labelData;
    }
}
