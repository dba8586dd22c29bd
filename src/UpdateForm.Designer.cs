namespace AdvancedSenseXMUtility
{
    partial class UpdateForm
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
            this.openFileDialogLoadZip = new System.Windows.Forms.OpenFileDialog();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.timerMoveFiles = new System.Windows.Forms.Timer(this.components);
            this.labelUpdating = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.timerCompleteUpdate = new System.Windows.Forms.Timer(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // openFileDialogLoadZip
            // 
            this.openFileDialogLoadZip.Filter = "PrineRex Update Files|*.zip";
            this.openFileDialogLoadZip.Title = "Open XM Update File";
            // 
            // buttonOpen
            // 
            this.buttonOpen.AutoSize = true;
            this.buttonOpen.Location = new System.Drawing.Point(29, 87);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(179, 61);
            this.buttonOpen.TabIndex = 0;
            this.buttonOpen.Text = "Open Update";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(229, 87);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(546, 152);
            this.textBox1.TabIndex = 1;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(29, 306);
            this.progressBar1.Maximum = 3;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(746, 35);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 3;
            // 
            // timerMoveFiles
            // 
            this.timerMoveFiles.Tick += new System.EventHandler(this.timerMoveFiles_Tick);
            // 
            // labelUpdating
            // 
            this.labelUpdating.AutoSize = true;
            this.labelUpdating.Location = new System.Drawing.Point(26, 277);
            this.labelUpdating.Name = "labelUpdating";
            this.labelUpdating.Size = new System.Drawing.Size(199, 16);
            this.labelUpdating.TabIndex = 2;
            this.labelUpdating.Text = "Copying update files to device....";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(26, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(749, 56);
            this.label1.TabIndex = 4;
            this.label1.Text = "Use the OPEN UPDATE button to select the update file provided by PrineRex.  If you received the update from PrineRex's website or by WeTransfer, it may be in your DOWNLOADS folder.";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // timerCompleteUpdate
            // 
            this.timerCompleteUpdate.Tick += new System.EventHandler(this.timerCompleteUpdate_Tick);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(702, 402);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 37);
            this.button1.TabIndex = 5;
            this.button1.Text = "Cancel";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // UpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.ControlBox = false;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelUpdating);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.buttonOpen);
            this.MaximizeBox = false;
            this.Name = "UpdateForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Update XM";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.OpenFileDialog openFileDialogLoadZip;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Timer timerMoveFiles;
        private System.Windows.Forms.Label labelUpdating;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timerCompleteUpdate;
        private System.Windows.Forms.Button button1;
    }
}
