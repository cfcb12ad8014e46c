namespace FireExamUpdate
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class Form1
    {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label SelectFileTitle;
        private System.Windows.Forms.Label SelectFileBtn;
        private System.Windows.Forms.Label SystemTitle;
        private System.Windows.Forms.PictureBox Logo1;
        private System.Windows.Forms.PictureBox BtnDownLoad;
        private System.Windows.Forms.Label DownTipsText;
        private System.Windows.Forms.PictureBox BtnChangeFile;
        private System.Windows.Forms.Label TipsText;
        private System.Windows.Forms.PictureBox BtnClose;
        private System.Windows.Forms.PictureBox BtnMin;
        private System.Windows.Forms.PictureBox SelectFileArrow;
        private System.Windows.Forms.PictureBox Logo2;
        private System.Windows.Forms.Label DownLoadingText;
        private System.Windows.Forms.Label DownLoadSizeText;
        private System.Windows.Forms.ProgressBar DownLoadBar;
        private System.Windows.Forms.Label FilePathText;
        private System.Windows.Forms.Label NeedSizeText;

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            this.SelectFileTitle = new System.Windows.Forms.Label();
            this.SelectFileBtn = new System.Windows.Forms.Label();
            this.DownTipsText = new System.Windows.Forms.Label();
            this.TipsText = new System.Windows.Forms.Label();
            this.DownLoadingText = new System.Windows.Forms.Label();
            this.DownLoadSizeText = new System.Windows.Forms.Label();
            this.DownLoadBar = new System.Windows.Forms.ProgressBar();
            this.FilePathText = new System.Windows.Forms.Label();
            this.Logo2 = new System.Windows.Forms.PictureBox();
            this.SelectFileArrow = new System.Windows.Forms.PictureBox();
            this.BtnChangeFile = new System.Windows.Forms.PictureBox();
            this.BtnDownLoad = new System.Windows.Forms.PictureBox();
            this.Logo1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BtnClose = new System.Windows.Forms.PictureBox();
            this.BtnMin = new System.Windows.Forms.PictureBox();
            this.SystemTitle = new System.Windows.Forms.Label();
            this.NeedSizeText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize) (this.Logo2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.SelectFileArrow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.BtnChangeFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.BtnDownLoad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.Logo1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.BtnClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize) (this.BtnMin)).BeginInit();
            this.SuspendLayout();
            //
            // SelectFileTitle
            //
            this.SelectFileTitle.AutoSize = true;
            this.SelectFileTitle.ForeColor = System.Drawing.Color.DimGray;
            this.SelectFileTitle.Location = new System.Drawing.Point(12, 300);
            this.SelectFileTitle.Name = "SelectFileTitle";
            this.SelectFileTitle.Size = new System.Drawing.Size(77, 12);
            this.SelectFileTitle.TabIndex = 11;
            this.SelectFileTitle.Text = "选择安装路径";
            //
            // SelectFileBtn
            //
            this.SelectFileBtn.AutoSize = true;
            this.SelectFileBtn.Font = new System.Drawing.Font
                (
                    "黑体",
                    9F,
                    System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte) (134))
                );
            this.SelectFileBtn.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.SelectFileBtn.Location = new System.Drawing.Point(408, 261);
            this.SelectFileBtn.Name = "SelectFileBtn";
            this.SelectFileBtn.Size = new System.Drawing.Size(89, 12);
            this.SelectFileBtn.TabIndex = 12;
            this.SelectFileBtn.Text = "自定义安装路径";
            this.SelectFileBtn.Click += new System.EventHandler(this.SelectFileBtn_Click);
            //
            // DownTipsText
            //
            this.DownTipsText.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (255)))),
                ((int) (((byte) (199)))),
                ((int) (((byte) (90)))));
            this.DownTipsText.Font = new System.Drawing.Font
                (
                    "黑体",
                    14.25F,
                    System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte) (134))
                );
            this.DownTipsText.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.DownTipsText.Location = new System.Drawing.Point(183, 223);
            this.DownTipsText.Name = "DownTipsText";
            this.DownTipsText.Size = new System.Drawing.Size(149, 19);
            this.DownTipsText.TabIndex = 14;
            this.DownTipsText.Text = "下载并安装软件";
            this.DownTipsText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.DownTipsText.Click += new System.EventHandler(this.DownTipsText_Click);
            //
            // TipsText
            //
            this.TipsText.Font = new System.Drawing.Font
                (
                    "黑体",
                    12F,
                    System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte) (134))
                );
            this.TipsText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.TipsText.Location = new System.Drawing.Point(0, 161);
            this.TipsText.Name = "TipsText";
            this.TipsText.Size = new System.Drawing.Size(509, 41);
            this.TipsText.TabIndex = 17;
            this.TipsText.Text = "未获取到软件信息，是否下载最新版本？";
            this.TipsText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.TipsText.Click += new System.EventHandler(this.TipsText_Click);
            //
            // DownLoadingText
            //
            this.DownLoadingText.Font = new System.Drawing.Font
                (
                    "黑体",
                    12F,
                    System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte) (134))
                );
            this.DownLoadingText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.DownLoadingText.Location = new System.Drawing.Point(0, 210);
            this.DownLoadingText.Name = "DownLoadingText";
            this.DownLoadingText.Size = new System.Drawing.Size(509, 20);
            this.DownLoadingText.TabIndex = 20;
            this.DownLoadingText.Text = "正在下载1.0.3版本";
            this.DownLoadingText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // DownLoadSizeText
            //
            this.DownLoadSizeText.Font = new System.Drawing.Font
                (
                    "黑体",
                    10.5F,
                    System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte) (134))
                );
            this.DownLoadSizeText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.DownLoadSizeText.Location = new System.Drawing.Point(0, 235);
            this.DownLoadSizeText.Name = "DownLoadSizeText";
            this.DownLoadSizeText.Size = new System.Drawing.Size(509, 20);
            this.DownLoadSizeText.TabIndex = 21;
            this.DownLoadSizeText.Text = "340MB/860MB(40%)";
            this.DownLoadSizeText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // DownLoadBar
            //
            this.DownLoadBar.Anchor =
                (
                    (System.Windows.Forms.AnchorStyles)
                    (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right))
                );
            this.DownLoadBar.Location = new System.Drawing.Point(55, 266);
            this.DownLoadBar.Name = "DownLoadBar";
            this.DownLoadBar.Size = new System.Drawing.Size(406, 12);
            this.DownLoadBar.TabIndex = 22;
            //
            // FilePathText
            //
            this.FilePathText.Font = new System.Drawing.Font
                (
                    "黑体",
                    9F,
                    System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte) (134))
                );
            this.FilePathText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FilePathText.Location = new System.Drawing.Point(16, 320);
            this.FilePathText.Name = "FilePathText";
            this.FilePathText.Size = new System.Drawing.Size(370, 20);
            this.FilePathText.TabIndex = 23;
            this.FilePathText.Text = "C/";
            this.FilePathText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // Logo2
            //
            this.Logo2.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top)));
            this.Logo2.BackColor = System.Drawing.Color.Transparent;
            this.Logo2.BackgroundImage = global::FireExamUpdate.Properties.Resources.__仿真实操教学系统___2x_2x;
            this.Logo2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.Logo2.Location = new System.Drawing.Point(75, 74);
            this.Logo2.Name = "Logo2";
            this.Logo2.Size = new System.Drawing.Size(353, 128);
            this.Logo2.TabIndex = 19;
            this.Logo2.TabStop = false;
            //
            // SelectFileArrow
            //
            this.SelectFileArrow.BackgroundImage = global::FireExamUpdate.Properties.Resources.展开_拷贝_2x;
            this.SelectFileArrow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.SelectFileArrow.Location = new System.Drawing.Point(392, 261);
            this.SelectFileArrow.Name = "SelectFileArrow";
            this.SelectFileArrow.Size = new System.Drawing.Size(12, 12);
            this.SelectFileArrow.TabIndex = 18;
            this.SelectFileArrow.TabStop = false;
            this.SelectFileArrow.Click += new System.EventHandler(this.SelectFileArrow_Click);
            //
            // BtnChangeFile
            //
            this.BtnChangeFile.BackColor = System.Drawing.SystemColors.Control;
            this.BtnChangeFile.BackgroundImage = global::FireExamUpdate.Properties.Resources.按钮_2x;
            this.BtnChangeFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BtnChangeFile.Location = new System.Drawing.Point(410, 320);
            this.BtnChangeFile.Name = "BtnChangeFile";
            this.BtnChangeFile.Size = new System.Drawing.Size(71, 29);
            this.BtnChangeFile.TabIndex = 16;
            this.BtnChangeFile.TabStop = false;
            this.BtnChangeFile.Click += new System.EventHandler(this.BtnChangeFile_Click);
            //
            // BtnDownLoad
            //
            this.BtnDownLoad.BackColor = System.Drawing.Color.Transparent;
            this.BtnDownLoad.BackgroundImage = global::FireExamUpdate.Properties.Resources.图层_6_拷贝_2x;
            this.BtnDownLoad.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BtnDownLoad.Location = new System.Drawing.Point(171, 205);
            this.BtnDownLoad.Name = "BtnDownLoad";
            this.BtnDownLoad.Size = new System.Drawing.Size(174, 53);
            this.BtnDownLoad.TabIndex = 13;
            this.BtnDownLoad.TabStop = false;
            this.BtnDownLoad.Click += new System.EventHandler(this.BtnDownLoad_Click);
            //
            // Logo1
            //
            this.Logo1.BackgroundImage = global::FireExamUpdate.Properties.Resources.浙江南联科技发展有限公司_拷贝_2x_2x;
            this.Logo1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.Logo1.Location = new System.Drawing.Point(208, 71);
            this.Logo1.Name = "Logo1";
            this.Logo1.Size = new System.Drawing.Size(91, 87);
            this.Logo1.TabIndex = 1;
            this.Logo1.TabStop = false;
            //
            // panel1
            //
            this.panel1.Anchor =
                (
                    (System.Windows.Forms.AnchorStyles)
                    (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                      | System.Windows.Forms.AnchorStyles.Right))
                );
            this.panel1.BackColor = System.Drawing.Color.DimGray;
            this.panel1.BackgroundImage = global::FireExamUpdate.Properties.Resources.图层_5_2x;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.Controls.Add(this.BtnClose);
            this.panel1.Controls.Add(this.BtnMin);
            this.panel1.Controls.Add(this.SystemTitle);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(509, 55);
            this.panel1.TabIndex = 9;
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            //
            // BtnClose
            //
            this.BtnClose.BackColor = System.Drawing.Color.Transparent;
            this.BtnClose.Location = new System.Drawing.Point(448, 12);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(58, 27);
            this.BtnClose.TabIndex = 2;
            this.BtnClose.TabStop = false;
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            //
            // BtnMin
            //
            this.BtnMin.BackColor = System.Drawing.Color.Transparent;
            this.BtnMin.Location = new System.Drawing.Point(392, 12);
            this.BtnMin.Name = "BtnMin";
            this.BtnMin.Size = new System.Drawing.Size(50, 27);
            this.BtnMin.TabIndex = 1;
            this.BtnMin.TabStop = false;
            this.BtnMin.Click += new System.EventHandler(this.BtnMin_Click);
            //
            // SystemTitle
            //
            this.SystemTitle.AutoSize = true;
            this.SystemTitle.BackColor = System.Drawing.Color.Transparent;
            this.SystemTitle.Font = new System.Drawing.Font
                (
                    "黑体",
                    15.75F,
                    System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte) (134))
                );
            this.SystemTitle.ForeColor = System.Drawing.Color.White;
            this.SystemTitle.Location = new System.Drawing.Point(12, 18);
            this.SystemTitle.Name = "SystemTitle";
            this.SystemTitle.Size = new System.Drawing.Size(109, 21);
            this.SystemTitle.TabIndex = 0;
            this.SystemTitle.Text = "示例培训";
            //
            // NeedSizeText
            //
            this.NeedSizeText.Font = new System.Drawing.Font
                (
                    "黑体",
                    9F,
                    System.Drawing.FontStyle.Regular,
                    System.Drawing.GraphicsUnit.Point,
                    ((byte) (134))
                );
            this.NeedSizeText.ForeColor = System.Drawing.SystemColors.ControlText;
            this.NeedSizeText.Location = new System.Drawing.Point(16, 351);
            this.NeedSizeText.Name = "NeedSizeText";
            this.NeedSizeText.Size = new System.Drawing.Size(370, 20);
            this.NeedSizeText.TabIndex = 24;
            this.NeedSizeText.Text = "所需空间：";
            this.NeedSizeText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // Form1
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(509, 380);
            this.Controls.Add(this.NeedSizeText);
            this.Controls.Add(this.FilePathText);
            this.Controls.Add(this.DownLoadBar);
            this.Controls.Add(this.DownLoadSizeText);
            this.Controls.Add(this.DownLoadingText);
            this.Controls.Add(this.Logo2);
            this.Controls.Add(this.SelectFileArrow);
            this.Controls.Add(this.TipsText);
            this.Controls.Add(this.BtnChangeFile);
            this.Controls.Add(this.DownTipsText);
            this.Controls.Add(this.BtnDownLoad);
            this.Controls.Add(this.Logo1);
            this.Controls.Add(this.SelectFileBtn);
            this.Controls.Add(this.SelectFileTitle);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.SystemColors.GrayText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "消防考试更新工具";
            this.FormClosing += Form1_FormClosing;
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize) (this.Logo2)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.SelectFileArrow)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.BtnChangeFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.BtnDownLoad)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.Logo1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.BtnClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize) (this.BtnMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
