namespace XToken
{
    partial class Form1
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblSource = new System.Windows.Forms.Label();
            this.cbSource = new System.Windows.Forms.ComboBox();
            this.lblOutput = new System.Windows.Forms.Label();
            this.cbOutput = new System.Windows.Forms.ComboBox();
            this.ckDelSpace = new System.Windows.Forms.CheckBox();
            this.ckDelMarks = new System.Windows.Forms.CheckBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnConvert = new System.Windows.Forms.Button();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.txtSource = new Elvitra.WinControls.adScrollRichTextBox();
            this.txtResult = new Elvitra.WinControls.adScrollRichTextBox();
            this.pnlChart = new System.Windows.Forms.Panel();
            this.picChart = new System.Windows.Forms.PictureBox();
            this.pnlTop.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.pnlChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picChart)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.lblSource);
            this.pnlTop.Controls.Add(this.cbSource);
            this.pnlTop.Controls.Add(this.lblOutput);
            this.pnlTop.Controls.Add(this.cbOutput);
            this.pnlTop.Controls.Add(this.ckDelSpace);
            this.pnlTop.Controls.Add(this.ckDelMarks);
            this.pnlTop.Controls.Add(this.btnOpen);
            this.pnlTop.Controls.Add(this.btnConvert);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(984, 36);
            // 
            // lblSource
            // 
            this.lblSource.Location = new System.Drawing.Point(8, 10);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(40, 20);
            this.lblSource.Text = "源：";
            // 
            // cbSource
            // 
            this.cbSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSource.Location = new System.Drawing.Point(48, 7);
            this.cbSource.Name = "cbSource";
            this.cbSource.Size = new System.Drawing.Size(120, 21);
            this.cbSource.SelectedIndexChanged += new System.EventHandler(this.cbSource_SelectedIndexChanged);
            // 
            // lblOutput
            // 
            this.lblOutput.Location = new System.Drawing.Point(184, 10);
            this.lblOutput.Name = "lblOutput";
            this.lblOutput.Size = new System.Drawing.Size(40, 20);
            this.lblOutput.Text = "目标：";
            // 
            // cbOutput
            // 
            this.cbOutput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOutput.Location = new System.Drawing.Point(224, 7);
            this.cbOutput.Name = "cbOutput";
            this.cbOutput.Size = new System.Drawing.Size(120, 21);
            this.cbOutput.SelectedIndexChanged += new System.EventHandler(this.cbOutput_SelectedIndexChanged);
            // 
            // ckDelSpace
            // 
            this.ckDelSpace.Location = new System.Drawing.Point(364, 8);
            this.ckDelSpace.Name = "ckDelSpace";
            this.ckDelSpace.Size = new System.Drawing.Size(100, 20);
            this.ckDelSpace.Text = "删除空行";
            // 
            // ckDelMarks
            // 
            this.ckDelMarks.Location = new System.Drawing.Point(464, 8);
            this.ckDelMarks.Name = "ckDelMarks";
            this.ckDelMarks.Size = new System.Drawing.Size(100, 20);
            this.ckDelMarks.Text = "删除注释";
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(584, 6);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(75, 24);
            this.btnOpen.Text = "打开";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnConvert
            // 
            this.btnConvert.Location = new System.Drawing.Point(668, 6);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(75, 24);
            this.btnConvert.Text = "转换";
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Name = "splitMain";
            this.splitMain.Panel1.Controls.Add(this.txtSource);
            this.splitMain.Panel2.Controls.Add(this.pnlChart);
            this.splitMain.Panel2.Controls.Add(this.txtResult);
            this.splitMain.Size = new System.Drawing.Size(984, 625);
            this.splitMain.SplitterDistance = 480;
            // 
            // txtSource
            // 
            this.txtSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSource.Name = "txtSource";
            this.txtSource.WordWrap = false;
            // 
            // txtResult
            // 
            this.txtResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtResult.Name = "txtResult";
            this.txtResult.WordWrap = false;
            // 
            // pnlChart
            // 
            this.pnlChart.AutoScroll = true;
            this.pnlChart.BackColor = System.Drawing.Color.White;
            this.pnlChart.Controls.Add(this.picChart);
            this.pnlChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlChart.Name = "pnlChart";
            this.pnlChart.Visible = false;
            // 
            // picChart
            // 
            this.picChart.Location = new System.Drawing.Point(0, 0);
            this.picChart.Name = "picChart";
            this.picChart.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(984, 661);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.pnlTop);
            this.Name = "Form1";
            this.Text = "万能程序代码转换软件";
            this.pnlTop.ResumeLayout(false);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.pnlChart.ResumeLayout(false);
            this.pnlChart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picChart)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Label lblSource;
        private System.Windows.Forms.ComboBox cbSource;
        private System.Windows.Forms.Label lblOutput;
        private System.Windows.Forms.ComboBox cbOutput;
        private System.Windows.Forms.CheckBox ckDelSpace;
        private System.Windows.Forms.CheckBox ckDelMarks;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnConvert;
        private System.Windows.Forms.SplitContainer splitMain;
        private Elvitra.WinControls.adScrollRichTextBox txtSource;
        private Elvitra.WinControls.adScrollRichTextBox txtResult;
        private System.Windows.Forms.Panel pnlChart;
        private System.Windows.Forms.PictureBox picChart;
    }
}
