namespace TELVANO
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
            this.listView1 = new System.Windows.Forms.ListView();
            this.listView2 = new System.Windows.Forms.ListView();
            this.txtNodes = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.lblWinNumber = new System.Windows.Forms.Label();
            this.numWinNumber = new System.Windows.Forms.NumericUpDown();
            this.lblProxyMode = new System.Windows.Forms.Label();
            this.cmbProxyMode = new System.Windows.Forms.ComboBox();
            this.chkDisableLocal = new System.Windows.Forms.CheckBox();
            this.lblProcessName = new System.Windows.Forms.Label();
            this.txtProcessName = new System.Windows.Forms.TextBox();
            this.lblApi = new System.Windows.Forms.Label();
            this.txtApi = new System.Windows.Forms.TextBox();
            this.lblApiUsername = new System.Windows.Forms.Label();
            this.txtApiUsername = new System.Windows.Forms.TextBox();
            this.lblApiPassword = new System.Windows.Forms.Label();
            this.txtApiPassword = new System.Windows.Forms.TextBox();
            this.chkApiautoadd = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numWinNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Columns.Add("编号", 50);
            this.listView1.Columns.Add("节点", 170);
            this.listView1.Columns.Add("在线", 50);
            this.listView1.Columns.Add("流量", 130);
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(12, 12);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(420, 220);
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // listView2
            // 
            this.listView2.Columns.Add("编号", 50);
            this.listView2.Columns.Add("IP", 110);
            this.listView2.Columns.Add("端口", 55);
            this.listView2.Columns.Add("账号", 70);
            this.listView2.Columns.Add("密码", 70);
            this.listView2.Columns.Add("模拟器编号", 60);
            this.listView2.FullRowSelect = true;
            this.listView2.Location = new System.Drawing.Point(12, 240);
            this.listView2.Name = "listView2";
            this.listView2.Size = new System.Drawing.Size(420, 220);
            this.listView2.View = System.Windows.Forms.View.Details;
            // 
            // txtNodes
            // 
            this.txtNodes.Location = new System.Drawing.Point(444, 12);
            this.txtNodes.Multiline = true;
            this.txtNodes.Name = "txtNodes";
            this.txtNodes.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNodes.Size = new System.Drawing.Size(330, 110);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(444, 128);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 26);
            this.btnAdd.Text = "添加";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lblWinNumber
            // 
            this.lblWinNumber.AutoSize = true;
            this.lblWinNumber.Location = new System.Drawing.Point(444, 172);
            this.lblWinNumber.Text = "每节点窗口数";
            // 
            // numWinNumber
            // 
            this.numWinNumber.Location = new System.Drawing.Point(560, 168);
            this.numWinNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numWinNumber.Name = "numWinNumber";
            this.numWinNumber.Size = new System.Drawing.Size(80, 23);
            // 
            // lblProxyMode
            // 
            this.lblProxyMode.AutoSize = true;
            this.lblProxyMode.Location = new System.Drawing.Point(444, 204);
            this.lblProxyMode.Text = "代理模式";
            // 
            // cmbProxyMode
            // 
            this.cmbProxyMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProxyMode.Items.AddRange(new object[] { "0 顺序分配", "1 按模拟器编号", "3 API提取" });
            this.cmbProxyMode.Location = new System.Drawing.Point(560, 200);
            this.cmbProxyMode.Name = "cmbProxyMode";
            this.cmbProxyMode.Size = new System.Drawing.Size(150, 23);
            // 
            // chkDisableLocal
            // 
            this.chkDisableLocal.AutoSize = true;
            this.chkDisableLocal.Location = new System.Drawing.Point(444, 234);
            this.chkDisableLocal.Name = "chkDisableLocal";
            this.chkDisableLocal.Text = "禁止本机节点通过";
            this.chkDisableLocal.CheckedChanged += new System.EventHandler(this.chkDisableLocal_CheckedChanged);
            // 
            // lblProcessName
            // 
            this.lblProcessName.AutoSize = true;
            this.lblProcessName.Location = new System.Drawing.Point(444, 268);
            this.lblProcessName.Text = "进程名";
            // 
            // txtProcessName
            // 
            this.txtProcessName.Location = new System.Drawing.Point(560, 264);
            this.txtProcessName.Name = "txtProcessName";
            this.txtProcessName.Size = new System.Drawing.Size(214, 23);
            // 
            // lblApi
            // 
            this.lblApi.AutoSize = true;
            this.lblApi.Location = new System.Drawing.Point(444, 300);
            this.lblApi.Text = "API地址";
            // 
            // txtApi
            // 
            this.txtApi.Location = new System.Drawing.Point(560, 296);
            this.txtApi.Name = "txtApi";
            this.txtApi.Size = new System.Drawing.Size(214, 23);
            // 
            // lblApiUsername
            // 
            this.lblApiUsername.AutoSize = true;
            this.lblApiUsername.Location = new System.Drawing.Point(444, 332);
            this.lblApiUsername.Text = "API账号";
            // 
            // txtApiUsername
            // 
            this.txtApiUsername.Location = new System.Drawing.Point(560, 328);
            this.txtApiUsername.Name = "txtApiUsername";
            this.txtApiUsername.Size = new System.Drawing.Size(214, 23);
            // 
            // lblApiPassword
            // 
            this.lblApiPassword.AutoSize = true;
            this.lblApiPassword.Location = new System.Drawing.Point(444, 364);
            this.lblApiPassword.Text = "API密码";
            // 
            // txtApiPassword
            // 
            this.txtApiPassword.Location = new System.Drawing.Point(560, 360);
            this.txtApiPassword.Name = "txtApiPassword";
            this.txtApiPassword.Size = new System.Drawing.Size(214, 23);
            // 
            // chkApiautoadd
            // 
            this.chkApiautoadd.AutoSize = true;
            this.chkApiautoadd.Location = new System.Drawing.Point(444, 394);
            this.chkApiautoadd.Name = "chkApiautoadd";
            this.chkApiautoadd.Text = "节点满时自动从API提取";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(444, 428);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 26);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(790, 472);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.listView2);
            this.Controls.Add(this.txtNodes);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lblWinNumber);
            this.Controls.Add(this.numWinNumber);
            this.Controls.Add(this.lblProxyMode);
            this.Controls.Add(this.cmbProxyMode);
            this.Controls.Add(this.chkDisableLocal);
            this.Controls.Add(this.lblProcessName);
            this.Controls.Add(this.txtProcessName);
            this.Controls.Add(this.lblApi);
            this.Controls.Add(this.txtApi);
            this.Controls.Add(this.lblApiUsername);
            this.Controls.Add(this.txtApiUsername);
            this.Controls.Add(this.lblApiPassword);
            this.Controls.Add(this.txtApiPassword);
            this.Controls.Add(this.chkApiautoadd);
            this.Controls.Add(this.btnSave);
            this.Name = "Form1";
            this.Text = "TELVANO";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numWinNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public System.Windows.Forms.ListView listView1;
        public System.Windows.Forms.ListView listView2;
        private System.Windows.Forms.TextBox txtNodes;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label lblWinNumber;
        private System.Windows.Forms.NumericUpDown numWinNumber;
        private System.Windows.Forms.Label lblProxyMode;
        private System.Windows.Forms.ComboBox cmbProxyMode;
        private System.Windows.Forms.CheckBox chkDisableLocal;
        private System.Windows.Forms.Label lblProcessName;
        private System.Windows.Forms.TextBox txtProcessName;
        private System.Windows.Forms.Label lblApi;
        private System.Windows.Forms.TextBox txtApi;
        private System.Windows.Forms.Label lblApiUsername;
        private System.Windows.Forms.TextBox txtApiUsername;
        private System.Windows.Forms.Label lblApiPassword;
        private System.Windows.Forms.TextBox txtApiPassword;
        private System.Windows.Forms.CheckBox chkApiautoadd;
        private System.Windows.Forms.Button btnSave;
    }
}
