namespace UIControl.Controls
{
    partial class ComicViewControl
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComicViewControl));
            this.gbComicInfo = new System.Windows.Forms.GroupBox();
            this.pSplit = new System.Windows.Forms.Panel();
            this.pInfoButton = new System.Windows.Forms.Panel();
            this.pbInform = new System.Windows.Forms.PictureBox();
            this.pbStar = new System.Windows.Forms.PictureBox();
            this.pbInfo = new System.Windows.Forms.PictureBox();
            this.pbListLoading = new System.Windows.Forms.PictureBox();
            this.pInfo = new System.Windows.Forms.Panel();
            this.pbCover = new System.Windows.Forms.PictureBox();
            this.btnFolder = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnSettings = new System.Windows.Forms.Button();
            this.ttIntro = new System.Windows.Forms.ToolTip(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.llWebSite = new System.Windows.Forms.LinkLabel();
            this.gbComicInfo.SuspendLayout();
            this.pInfoButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbInform)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbListLoading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCover)).BeginInit();
            this.SuspendLayout();
            // 
            // gbComicInfo
            // 
            this.gbComicInfo.Controls.Add(this.pSplit);
            this.gbComicInfo.Controls.Add(this.pInfoButton);
            this.gbComicInfo.Controls.Add(this.pbListLoading);
            this.gbComicInfo.Controls.Add(this.pInfo);
            this.gbComicInfo.Controls.Add(this.pbCover);
            this.gbComicInfo.Location = new System.Drawing.Point(4, 2);
            this.gbComicInfo.Name = "gbComicInfo";
            this.gbComicInfo.Size = new System.Drawing.Size(265, 181);
            this.gbComicInfo.TabIndex = 0;
            this.gbComicInfo.TabStop = false;
            this.gbComicInfo.Text = "漫画信息";
            // 
            // pSplit
            // 
            this.pSplit.BackColor = System.Drawing.Color.Gainsboro;
            this.pSplit.Location = new System.Drawing.Point(133, 32);
            this.pSplit.Name = "pSplit";
            this.pSplit.Size = new System.Drawing.Size(128, 1);
            this.pSplit.TabIndex = 0;
            // 
            // pInfoButton
            // 
            this.pInfoButton.Controls.Add(this.pbInform);
            this.pInfoButton.Controls.Add(this.pbStar);
            this.pInfoButton.Controls.Add(this.pbInfo);
            this.pInfoButton.Location = new System.Drawing.Point(133, 12);
            this.pInfoButton.Name = "pInfoButton";
            this.pInfoButton.Size = new System.Drawing.Size(129, 20);
            this.pInfoButton.TabIndex = 9;
            // 
            // pbInform
            // 
            this.pbInform.BackColor = System.Drawing.SystemColors.Control;
            this.pbInform.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pbInform.ErrorImage")));
            this.pbInform.Image = ((System.Drawing.Image)(resources.GetObject("pbInform.Image")));
            this.pbInform.InitialImage = ((System.Drawing.Image)(resources.GetObject("pbInform.InitialImage")));
            this.pbInform.Location = new System.Drawing.Point(39, 0);
            this.pbInform.Name = "pbInform";
            this.pbInform.Size = new System.Drawing.Size(20, 20);
            this.pbInform.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbInform.TabIndex = 10;
            this.pbInform.TabStop = false;
            this.pbInform.MouseLeave += new System.EventHandler(this.pbInform_MouseLeave);
            this.pbInform.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbInform_MouseClick);
            this.pbInform.MouseEnter += new System.EventHandler(this.pbInform_MouseEnter);
            // 
            // pbStar
            // 
            this.pbStar.BackColor = System.Drawing.SystemColors.Control;
            this.pbStar.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pbStar.ErrorImage")));
            this.pbStar.Image = ((System.Drawing.Image)(resources.GetObject("pbStar.Image")));
            this.pbStar.InitialImage = ((System.Drawing.Image)(resources.GetObject("pbStar.InitialImage")));
            this.pbStar.Location = new System.Drawing.Point(19, 0);
            this.pbStar.Name = "pbStar";
            this.pbStar.Size = new System.Drawing.Size(20, 20);
            this.pbStar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbStar.TabIndex = 10;
            this.pbStar.TabStop = false;
            this.pbStar.MouseLeave += new System.EventHandler(this.pbStar_MouseLeave);
            this.pbStar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pbStar_MouseClick);
            this.pbStar.MouseEnter += new System.EventHandler(this.pbStar_MouseEnter);
            // 
            // pbInfo
            // 
            this.pbInfo.BackColor = System.Drawing.SystemColors.Control;
            this.pbInfo.ErrorImage = null;
            this.pbInfo.Image = ((System.Drawing.Image)(resources.GetObject("pbInfo.Image")));
            this.pbInfo.InitialImage = null;
            this.pbInfo.Location = new System.Drawing.Point(0, 0);
            this.pbInfo.Name = "pbInfo";
            this.pbInfo.Size = new System.Drawing.Size(20, 20);
            this.pbInfo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbInfo.TabIndex = 9;
            this.pbInfo.TabStop = false;
            this.pbInfo.MouseLeave += new System.EventHandler(this.pbInfo_MouseLeave);
            this.pbInfo.MouseEnter += new System.EventHandler(this.pbInfo_MouseEnter);
            // 
            // pbListLoading
            // 
            this.pbListLoading.BackColor = System.Drawing.SystemColors.Control;
            this.pbListLoading.ErrorImage = null;
            this.pbListLoading.Image = ((System.Drawing.Image)(resources.GetObject("pbListLoading.Image")));
            this.pbListLoading.InitialImage = null;
            this.pbListLoading.Location = new System.Drawing.Point(243, 0);
            this.pbListLoading.Name = "pbListLoading";
            this.pbListLoading.Size = new System.Drawing.Size(16, 16);
            this.pbListLoading.TabIndex = 8;
            this.pbListLoading.TabStop = false;
            // 
            // pInfo
            // 
            this.pInfo.Location = new System.Drawing.Point(133, 39);
            this.pInfo.Name = "pInfo";
            this.pInfo.Size = new System.Drawing.Size(129, 135);
            this.pInfo.TabIndex = 1;
            // 
            // pbCover
            // 
            this.pbCover.BackColor = System.Drawing.Color.White;
            this.pbCover.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbCover.ErrorImage = ((System.Drawing.Image)(resources.GetObject("pbCover.ErrorImage")));
            this.pbCover.InitialImage = ((System.Drawing.Image)(resources.GetObject("pbCover.InitialImage")));
            this.pbCover.Location = new System.Drawing.Point(6, 15);
            this.pbCover.Name = "pbCover";
            this.pbCover.Size = new System.Drawing.Size(120, 160);
            this.pbCover.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbCover.TabIndex = 0;
            this.pbCover.TabStop = false;
            // 
            // btnFolder
            // 
            this.btnFolder.Location = new System.Drawing.Point(4, 189);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new System.Drawing.Size(85, 36);
            this.btnFolder.TabIndex = 1;
            this.btnFolder.Text = "打开目录";
            this.btnFolder.UseVisualStyleBackColor = true;
            this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(93, 189);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(85, 36);
            this.btnStart.TabIndex = 1;
            this.btnStart.Text = "开始下载";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnSettings
            // 
            this.btnSettings.Location = new System.Drawing.Point(182, 188);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(85, 36);
            this.btnSettings.TabIndex = 1;
            this.btnSettings.Text = "更多设置";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 232);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(221, 12);
            this.label4.TabIndex = 12;
            this.label4.Text = "有什么意见和建议，请到我的博客留言。";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(106, 251);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "我的博客：";
            // 
            // llWebSite
            // 
            this.llWebSite.AutoSize = true;
            this.llWebSite.Location = new System.Drawing.Point(168, 250);
            this.llWebSite.Name = "llWebSite";
            this.llWebSite.Size = new System.Drawing.Size(101, 12);
            this.llWebSite.TabIndex = 10;
            this.llWebSite.TabStop = true;
            this.llWebSite.Text = "http://author-blog.example";
            this.llWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llWebSite_LinkClicked);
            // 
            // ComicViewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.llWebSite);
            this.Controls.Add(this.btnSettings);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnFolder);
            this.Controls.Add(this.gbComicInfo);
            this.Name = "ComicViewControl";
            this.Size = new System.Drawing.Size(271, 265);
            this.gbComicInfo.ResumeLayout(false);
            this.pInfoButton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbInform)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbListLoading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCover)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbComicInfo;
        private System.Windows.Forms.Button btnFolder;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnSettings;
        private System.Windows.Forms.PictureBox pbCover;
        private System.Windows.Forms.Panel pInfo;
        private System.Windows.Forms.PictureBox pbListLoading;
        private System.Windows.Forms.PictureBox pbInfo;
        private System.Windows.Forms.Panel pInfoButton;
        private System.Windows.Forms.ToolTip ttIntro;
        private System.Windows.Forms.PictureBox pbStar;
        private System.Windows.Forms.Panel pSplit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel llWebSite;
        private System.Windows.Forms.PictureBox pbInform;
    }
}
