namespace UIControl.Controls
{
    partial class Settings
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lblBasePath = new System.Windows.Forms.Label();
            this.txtBasePath = new System.Windows.Forms.TextBox();
            this.lblPageThreads = new System.Windows.Forms.Label();
            this.nudPageThreads = new System.Windows.Forms.NumericUpDown();
            this.lblImageThreads = new System.Windows.Forms.Label();
            this.nudImageThreads = new System.Windows.Forms.NumericUpDown();
            this.lblRetryTimes = new System.Windows.Forms.Label();
            this.nudRetryTimes = new System.Windows.Forms.NumericUpDown();
            this.cbCreateFolderPerEpisode = new System.Windows.Forms.CheckBox();
            this.cbFolderWithSiteName = new System.Windows.Forms.CheckBox();
            this.cbPromptWhileDownloadDone = new System.Windows.Forms.CheckBox();
            this.lblSpeedLimit = new System.Windows.Forms.Label();
            this.nudSpeedLimit = new System.Windows.Forms.NumericUpDown();
            this.cbNoSpeedLimit = new System.Windows.Forms.CheckBox();
            this.lblProxy = new System.Windows.Forms.Label();
            this.cbProxy = new System.Windows.Forms.ComboBox();
            this.lblProxyAddress = new System.Windows.Forms.Label();
            this.txtProxyAddress = new System.Windows.Forms.TextBox();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.txtProxyPort = new System.Windows.Forms.TextBox();
            this.lblProxyUsername = new System.Windows.Forms.Label();
            this.txtProxyUsername = new System.Windows.Forms.TextBox();
            this.lblProxyPassword = new System.Windows.Forms.Label();
            this.txtProxyPassword = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nudPageThreads)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageThreads)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRetryTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeedLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // lblBasePath
            // 
            this.lblBasePath.AutoSize = true;
            this.lblBasePath.Location = new System.Drawing.Point(12, 15);
            this.lblBasePath.Name = "lblBasePath";
            this.lblBasePath.Size = new System.Drawing.Size(95, 12);
            this.lblBasePath.TabIndex = 0;
            this.lblBasePath.Text = "下载目录：";
            // 
            // txtBasePath
            // 
            this.txtBasePath.Location = new System.Drawing.Point(110, 12);
            this.txtBasePath.Name = "txtBasePath";
            this.txtBasePath.Size = new System.Drawing.Size(230, 21);
            this.txtBasePath.TabIndex = 1;
            // 
            // lblPageThreads
            // 
            this.lblPageThreads.AutoSize = true;
            this.lblPageThreads.Location = new System.Drawing.Point(12, 43);
            this.lblPageThreads.Name = "lblPageThreads";
            this.lblPageThreads.Size = new System.Drawing.Size(95, 12);
            this.lblPageThreads.TabIndex = 2;
            this.lblPageThreads.Text = "分析线程数：";
            // 
            // nudPageThreads
            // 
            this.nudPageThreads.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudPageThreads.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudPageThreads.Location = new System.Drawing.Point(110, 40);
            this.nudPageThreads.Name = "nudPageThreads";
            this.nudPageThreads.Size = new System.Drawing.Size(60, 21);
            this.nudPageThreads.TabIndex = 3;
            // 
            // lblImageThreads
            // 
            this.lblImageThreads.AutoSize = true;
            this.lblImageThreads.Location = new System.Drawing.Point(12, 71);
            this.lblImageThreads.Name = "lblImageThreads";
            this.lblImageThreads.Size = new System.Drawing.Size(95, 12);
            this.lblImageThreads.TabIndex = 4;
            this.lblImageThreads.Text = "下载线程数：";
            // 
            // nudImageThreads
            // 
            this.nudImageThreads.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudImageThreads.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudImageThreads.Location = new System.Drawing.Point(110, 68);
            this.nudImageThreads.Name = "nudImageThreads";
            this.nudImageThreads.Size = new System.Drawing.Size(60, 21);
            this.nudImageThreads.TabIndex = 5;
            // 
            // lblRetryTimes
            // 
            this.lblRetryTimes.AutoSize = true;
            this.lblRetryTimes.Location = new System.Drawing.Point(12, 99);
            this.lblRetryTimes.Name = "lblRetryTimes";
            this.lblRetryTimes.Size = new System.Drawing.Size(95, 12);
            this.lblRetryTimes.TabIndex = 6;
            this.lblRetryTimes.Text = "重试次数：";
            // 
            // nudRetryTimes
            // 
            this.nudRetryTimes.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.nudRetryTimes.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this.nudRetryTimes.Location = new System.Drawing.Point(110, 96);
            this.nudRetryTimes.Name = "nudRetryTimes";
            this.nudRetryTimes.Size = new System.Drawing.Size(60, 21);
            this.nudRetryTimes.TabIndex = 7;
            // 
            // cbCreateFolderPerEpisode
            // 
            this.cbCreateFolderPerEpisode.Location = new System.Drawing.Point(12, 124);
            this.cbCreateFolderPerEpisode.Name = "cbCreateFolderPerEpisode";
            this.cbCreateFolderPerEpisode.Size = new System.Drawing.Size(328, 23);
            this.cbCreateFolderPerEpisode.TabIndex = 8;
            this.cbCreateFolderPerEpisode.Text = "每话建立一个文件夹";
            // 
            // cbFolderWithSiteName
            // 
            this.cbFolderWithSiteName.Location = new System.Drawing.Point(12, 148);
            this.cbFolderWithSiteName.Name = "cbFolderWithSiteName";
            this.cbFolderWithSiteName.Size = new System.Drawing.Size(328, 23);
            this.cbFolderWithSiteName.TabIndex = 9;
            this.cbFolderWithSiteName.Text = "漫画文件夹名带上网站名";
            // 
            // cbPromptWhileDownloadDone
            // 
            this.cbPromptWhileDownloadDone.Location = new System.Drawing.Point(12, 172);
            this.cbPromptWhileDownloadDone.Name = "cbPromptWhileDownloadDone";
            this.cbPromptWhileDownloadDone.Size = new System.Drawing.Size(328, 23);
            this.cbPromptWhileDownloadDone.TabIndex = 10;
            this.cbPromptWhileDownloadDone.Text = "下载完成时提示";
            // 
            // lblSpeedLimit
            // 
            this.lblSpeedLimit.AutoSize = true;
            this.lblSpeedLimit.Location = new System.Drawing.Point(12, 203);
            this.lblSpeedLimit.Name = "lblSpeedLimit";
            this.lblSpeedLimit.Size = new System.Drawing.Size(95, 12);
            this.lblSpeedLimit.TabIndex = 11;
            this.lblSpeedLimit.Text = "限速(KB/s)：";
            // 
            // nudSpeedLimit
            // 
            this.nudSpeedLimit.Maximum = new decimal(new int[] { 1048576, 0, 0, 0 });
            this.nudSpeedLimit.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudSpeedLimit.Location = new System.Drawing.Point(110, 200);
            this.nudSpeedLimit.Name = "nudSpeedLimit";
            this.nudSpeedLimit.Size = new System.Drawing.Size(80, 21);
            this.nudSpeedLimit.TabIndex = 12;
            // 
            // cbNoSpeedLimit
            // 
            this.cbNoSpeedLimit.Location = new System.Drawing.Point(200, 200);
            this.cbNoSpeedLimit.Name = "cbNoSpeedLimit";
            this.cbNoSpeedLimit.Size = new System.Drawing.Size(140, 23);
            this.cbNoSpeedLimit.TabIndex = 13;
            this.cbNoSpeedLimit.Text = "不限速";
            // 
            // lblProxy
            // 
            this.lblProxy.AutoSize = true;
            this.lblProxy.Location = new System.Drawing.Point(12, 231);
            this.lblProxy.Name = "lblProxy";
            this.lblProxy.Size = new System.Drawing.Size(95, 12);
            this.lblProxy.TabIndex = 14;
            this.lblProxy.Text = "代理：";
            // 
            // cbProxy
            // 
            this.cbProxy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbProxy.Items.AddRange(new object[] { "不使用代理", "使用系统代理", "使用以下代理" });
            this.cbProxy.Location = new System.Drawing.Point(110, 228);
            this.cbProxy.Name = "cbProxy";
            this.cbProxy.Size = new System.Drawing.Size(230, 21);
            this.cbProxy.TabIndex = 15;
            // 
            // lblProxyAddress
            // 
            this.lblProxyAddress.AutoSize = true;
            this.lblProxyAddress.Location = new System.Drawing.Point(12, 259);
            this.lblProxyAddress.Name = "lblProxyAddress";
            this.lblProxyAddress.Size = new System.Drawing.Size(95, 12);
            this.lblProxyAddress.TabIndex = 16;
            this.lblProxyAddress.Text = "地址：";
            // 
            // txtProxyAddress
            // 
            this.txtProxyAddress.Location = new System.Drawing.Point(110, 256);
            this.txtProxyAddress.Name = "txtProxyAddress";
            this.txtProxyAddress.Size = new System.Drawing.Size(130, 21);
            this.txtProxyAddress.TabIndex = 17;
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.AutoSize = true;
            this.lblProxyPort.Location = new System.Drawing.Point(245, 259);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(40, 12);
            this.lblProxyPort.TabIndex = 18;
            this.lblProxyPort.Text = "端口：";
            // 
            // txtProxyPort
            // 
            this.txtProxyPort.Location = new System.Drawing.Point(285, 256);
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.Size = new System.Drawing.Size(55, 21);
            this.txtProxyPort.TabIndex = 19;
            // 
            // lblProxyUsername
            // 
            this.lblProxyUsername.AutoSize = true;
            this.lblProxyUsername.Location = new System.Drawing.Point(12, 287);
            this.lblProxyUsername.Name = "lblProxyUsername";
            this.lblProxyUsername.Size = new System.Drawing.Size(95, 12);
            this.lblProxyUsername.TabIndex = 20;
            this.lblProxyUsername.Text = "用户名：";
            // 
            // txtProxyUsername
            // 
            this.txtProxyUsername.Location = new System.Drawing.Point(110, 284);
            this.txtProxyUsername.Name = "txtProxyUsername";
            this.txtProxyUsername.Size = new System.Drawing.Size(230, 21);
            this.txtProxyUsername.TabIndex = 21;
            // 
            // lblProxyPassword
            // 
            this.lblProxyPassword.AutoSize = true;
            this.lblProxyPassword.Location = new System.Drawing.Point(12, 315);
            this.lblProxyPassword.Name = "lblProxyPassword";
            this.lblProxyPassword.Size = new System.Drawing.Size(95, 12);
            this.lblProxyPassword.TabIndex = 22;
            this.lblProxyPassword.Text = "密码：";
            // 
            // txtProxyPassword
            // 
            this.txtProxyPassword.PasswordChar = '*';
            this.txtProxyPassword.Location = new System.Drawing.Point(110, 312);
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.Size = new System.Drawing.Size(230, 21);
            this.txtProxyPassword.TabIndex = 23;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(12, 342);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(85, 23);
            this.btnTest.TabIndex = 24;
            this.btnTest.Text = "测试连接";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(110, 347);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(230, 12);
            this.lblMessage.TabIndex = 25;
            this.lblMessage.Text = "";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(174, 376);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 26;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(260, 376);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 27;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // Settings
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(352, 411);
            this.Controls.Add(this.lblBasePath);
            this.Controls.Add(this.txtBasePath);
            this.Controls.Add(this.lblPageThreads);
            this.Controls.Add(this.nudPageThreads);
            this.Controls.Add(this.lblImageThreads);
            this.Controls.Add(this.nudImageThreads);
            this.Controls.Add(this.lblRetryTimes);
            this.Controls.Add(this.nudRetryTimes);
            this.Controls.Add(this.cbCreateFolderPerEpisode);
            this.Controls.Add(this.cbFolderWithSiteName);
            this.Controls.Add(this.cbPromptWhileDownloadDone);
            this.Controls.Add(this.lblSpeedLimit);
            this.Controls.Add(this.nudSpeedLimit);
            this.Controls.Add(this.cbNoSpeedLimit);
            this.Controls.Add(this.lblProxy);
            this.Controls.Add(this.cbProxy);
            this.Controls.Add(this.lblProxyAddress);
            this.Controls.Add(this.txtProxyAddress);
            this.Controls.Add(this.lblProxyPort);
            this.Controls.Add(this.txtProxyPort);
            this.Controls.Add(this.lblProxyUsername);
            this.Controls.Add(this.txtProxyUsername);
            this.Controls.Add(this.lblProxyPassword);
            this.Controls.Add(this.txtProxyPassword);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "更多设置";
            ((System.ComponentModel.ISupportInitialize)(this.nudPageThreads)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudImageThreads)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRetryTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSpeedLimit)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblBasePath;
        private System.Windows.Forms.TextBox txtBasePath;
        private System.Windows.Forms.Label lblPageThreads;
        private System.Windows.Forms.NumericUpDown nudPageThreads;
        private System.Windows.Forms.Label lblImageThreads;
        private System.Windows.Forms.NumericUpDown nudImageThreads;
        private System.Windows.Forms.Label lblRetryTimes;
        private System.Windows.Forms.NumericUpDown nudRetryTimes;
        private System.Windows.Forms.CheckBox cbCreateFolderPerEpisode;
        private System.Windows.Forms.CheckBox cbFolderWithSiteName;
        private System.Windows.Forms.CheckBox cbPromptWhileDownloadDone;
        private System.Windows.Forms.Label lblSpeedLimit;
        private System.Windows.Forms.NumericUpDown nudSpeedLimit;
        private System.Windows.Forms.CheckBox cbNoSpeedLimit;
        private System.Windows.Forms.Label lblProxy;
        private System.Windows.Forms.ComboBox cbProxy;
        private System.Windows.Forms.Label lblProxyAddress;
        private System.Windows.Forms.TextBox txtProxyAddress;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.TextBox txtProxyPort;
        private System.Windows.Forms.Label lblProxyUsername;
        private System.Windows.Forms.TextBox txtProxyUsername;
        private System.Windows.Forms.Label lblProxyPassword;
        private System.Windows.Forms.TextBox txtProxyPassword;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
