/*
 * Lets the user pick a saved shop from a grid, edit its connection details, then test, save or
 * delete it. The shop list comes from LocalHelper into a DataTable bound to the grid. Selecting a
 * row fills the edit boxes from that shop's stored record and remembers its id in shopId. Test and
 * save both go through GetHiService, which builds the service from the current box values and a
 * password encrypted with the typed key and IV. Save runs a connection test first, reads the
 * shop's settings, and writes them back with the edited fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Lanvoza.Assistant.Agent;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;

namespace Lanvoza.Assistant
{
	/// <summary>
	///将用户的操作反应到界面
	/// </summary>
    public class ManageShopForm : Form
    {
        /// <summary>
        /// Id of the shop last loaded by a row selection; it stays 0 until a row with a known shop
        /// is selected, and it is copied into the record that save writes.
        /// </summary>
        private int shopId;

        /// <summary>
        /// 初始化类<see cref="ManageShopForm"/>类的新实例
        /// </summary>
		public ManageShopForm()
		{
			InitializeComponent();

        }

        /// <summary>
        /// 加载管理窗体
        /// </summary>
        private void ManageShopForm_Load(object sender, EventArgs e)
        {
            BindShops();
        }

        /// <summary>
        /// 绑定管理的店铺
        /// </summary>
        private void BindShops()
        {
            // The DataTable column names match the DataPropertyName of colShopName and
            // colDomainName, so each value lands in the designer's column.
            Dictionary<string, ShopInfo> shops = LocalHelper.GetAllShop();
            System.Data.DataTable dtShops = new System.Data.DataTable();
            dtShops.Columns.Add(new System.Data.DataColumn("ShopName"));
            dtShops.Columns.Add(new System.Data.DataColumn("DomainName"));

            foreach (ShopInfo item in shops.Values)
            {
                System.Data.DataRow row = dtShops.NewRow();
                row["ShopName"] = item.ShopName;
                row["DomainName"] = item.DomainName;
                dtShops.Rows.Add(row);

            }
            dgShops.DataSource = dtShops;
        }

        /// <summary>
        /// 测试与网站的连接
        /// </summary>
        private bool TestConnection()
        {
            // Any failure counts as no connection, including a FormatException from a non-numeric
            // proxy port while the service is built.
            try
            {
                LanvozaService service = GetHiService();
                return service.TestConnection();
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// 获取hi接口
        /// </summary>
        private LanvozaService GetHiService()
        {
            

            // The proxy stays null unless "use proxy" is checked; its login is filled only when
            // authentication is also checked.
            ProxyInfo proxy = null;
            if (chkUseAgent.Checked)
            {
                proxy = new ProxyInfo();
                proxy.UseProxy = true;
                proxy.Host = txtAgentUrl.Text.Trim();
                // int.Parse throws on text such as "80a"; "8080" gives port 8080.
                proxy.Port = int.Parse(txtAgentPort.Text.Trim());
                proxy.NeedLogin = chkAgentNeedLogin.Checked;
                if (proxy.NeedLogin)
                {
                    proxy.Password = txtAgentPassword.Text;
                    proxy.Username = txtAgentUsername.Text.Trim();
                }
            }

            // The password sent is the encrypted text from GetEncryptPassword, not what was typed.
            return HiServiceFactory.GetServiceInstance(txtServiceUrl.Text.Trim(), txtUsername.Text.Trim(), this.GetEncryptPassword(),proxy);


        }

        /// <summary>
        /// 激活当前店铺
        /// </summary>
        private void dgShops_CurrentCellChanged(object sender, EventArgs e)
        {
            string shopName = string.Empty;
            // With no current cell the index stays 0, so the first row is read.
            int rowIndex = 0;
            if (dgShops.CurrentCell != null)
            {
                rowIndex = dgShops.CurrentCell.RowIndex;
            }
            if (rowIndex >= dgShops.Rows.Count)
            {
                return;
            }
            if (dgShops.Rows[rowIndex].Cells[0] != null)
            {
                // Cell 0 is the shop-name column, which is the key passed to GetShopInfo.
                shopName = dgShops.Rows[rowIndex].Cells[0].Value.ToString();
            }


            ShopInfo shop = LocalHelper.GetShopInfo(shopName);
            if (shop != null)
            {
                // The password box is left unchanged here, so the password must be typed again
                // before testing or saving; the proxy boxes show the stored proxy.
                this.shopId = shop.ShopId;
                this.txtShopName.Text = shop.ShopName;
                this.txtUsername.Text = shop.AdminName;
                this.txtKey.Text = shop.Key;
                this.txtIV.Text = shop.IV;
                this.txtServiceUrl.Text = shop.ServiceUrl;
                this.txtAgentUsername.Text = shop.ProxyUsername;
                this.txtAgentPort.Text = shop.ProxyPort.ToString();
                this.txtAgentUrl.Text = shop.ProxyAddress;
                this.txtAgentPassword.Text = shop.ProxyPassword;
                this.chkUseAgent.Checked = shop.UseProxy;
                this.chkAgentNeedLogin.Checked = shop.ProxyNeedLogin;
            }
        }

        /// <summary>
        /// 测试与网店的连接
        /// </summary>
        private void btnTest_Click_1(object sender, EventArgs e)
        {
            if (TestConnection())
            {
                MessageBox.Show("测试连接成功!", "测试连接", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("无法连接到网店!", "测试连接", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        ///启用|禁用控制
        /// </summary>
        private void chkUseAgent_CheckedChanged_1(object sender, EventArgs e)
        {
            this.txtAgentUrl.Enabled = this.chkUseAgent.Checked;
            this.txtAgentPort.Enabled = this.chkUseAgent.Checked;
            this.chkAgentNeedLogin.Enabled = this.chkUseAgent.Checked;
            if (!chkUseAgent.Checked)
            {
                chkAgentNeedLogin.Checked = false;
            }

        }

        /// <summary>
        /// 设置按钮是否可用
        /// </summary>
        private void chkAgentNeedLogin_CheckedChanged_1(object sender, EventArgs e)
        {
            this.txtAgentUsername.Enabled = this.chkAgentNeedLogin.Checked;
            this.txtAgentPassword.Enabled = this.chkAgentNeedLogin.Checked;
        }

        /// <summary>
        /// 删除店铺
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // The local folder is removed only after DeleteShop reports success; its path is
            // ApplicationBase plus "shop/" plus the shop name.
            if (LocalHelper.DeleteShop(txtShopName.Text.Trim()))
            {
                if (Directory.Exists(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"shop/" + txtShopName.Text.Trim() + @"/"))
                {
                    // The recursive flag also removes every file and subfolder inside it.
                    System.IO.Directory.Delete(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + @"shop/" + txtShopName.Text.Trim(), true);
                }

                this.BindShops();
                MessageBox.Show("删除店铺成功!", "删除", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show("删除!", "删除店铺", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

        }

        /// <summary>
        /// 保存店铺
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The test builds a service that is built again just below, so the same inputs must
            // hold in both places.
            if (!TestConnection())
            {
                MessageBox.Show("无法连接到网店!", "测试连接", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            LanvozaService service = GetHiService();

            // The settings text is split on ';' into domain then version: "a;b" gives DomainName
            // "a" and ShopVersion "b". At least one ';' is needed for settings[1].
            string[] settings = service.GetSettings().Split(';');



            ShopInfo shop = new ShopInfo();
            // The id comes from the last selected row, so UpdateShop sees the same shop that was
            // loaded.
            shop.ShopId = shopId;
            shop.AdminName = txtUsername.Text.Trim();
            shop.DomainName = settings[0];
            shop.Enabled = true;
            shop.Password = this.GetEncryptPassword();
            shop.Key = txtKey.Text;
            shop.IV = txtIV.Text;
            shop.UseProxy = chkUseAgent.Checked;
            if (shop.UseProxy)
            {
                shop.ProxyAddress = txtAgentUrl.Text.Trim();
                shop.ProxyPort = int.Parse(txtAgentPort.Text.Trim());
                shop.ProxyNeedLogin = chkAgentNeedLogin.Checked;
                if (shop.ProxyNeedLogin)
                {
                    shop.ProxyUsername = txtAgentUsername.Text.Trim();
                    shop.ProxyPassword = txtAgentPassword.Text;
                }
            }
            shop.ServiceUrl = txtServiceUrl.Text.Trim();
            shop.ShopName = txtShopName.Text.Trim();
            shop.ShopVersion = settings[1];

            if (LocalHelper.UpdateShop(shop))
            {
                this.BindShops();
                MessageBox.Show("修改店铺成功!", "修改", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }

        }

        /// <summary>
        /// 获取加密后的密码
        /// </summary>
        private string GetEncryptPassword()
        {
            string encryptedPassword = "";
            try
            {
                // Key and IV are trimmed here but are saved untrimmed in btnSave_Click.
                using (Cryptographer crypto = new Cryptographer(false, true, this.txtKey.Text.Trim(), this.txtIV.Text.Trim()))
                {
                    encryptedPassword = crypto.Encrypt(this.txtPassword.Text);
                }
            }
            catch 
            {
                // A key, IV or encryption failure shows this message and then returns the text
                // unchanged from its starting value, so callers go on without knowing it failed.
                MessageBox.Show("无效的密钥");
            }

            return encryptedPassword;
        }

        /// <summary>
        ///启用|禁用控制
        /// </summary>
        private void chkUseAgent_CheckedChanged(object sender, EventArgs e)
        {
            // This handler is the one wired in InitializeComponent. Unchecking also clears the
            // authentication box, whose own handler then disables the proxy username and password
            // boxes.
            this.txtAgentUrl.Enabled = this.chkUseAgent.Checked;
            this.txtAgentPort.Enabled = this.chkUseAgent.Checked;
            this.chkAgentNeedLogin.Enabled = this.chkUseAgent.Checked;
            if (!chkUseAgent.Checked)
            {
                chkAgentNeedLogin.Checked = false;
            }

        }



        /// <summary>
        /// 设置按钮是否可用
        /// </summary>
        private void chkAgentNeedLogin_CheckedChanged(object sender, EventArgs e)
        {
            // Wired in InitializeComponent; the proxy login boxes are enabled only while
            // authentication is checked.
            this.txtAgentUsername.Enabled = this.chkAgentNeedLogin.Checked;
            this.txtAgentPassword.Enabled = this.chkAgentNeedLogin.Checked;
        }

        /// <summary>
        /// InitializeComponent never assigns components, so the null check is what keeps this call
        /// from failing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and hooks up the grid, button, check box and Load
        /// handlers. btnClose returns Cancel and is the form's CancelButton, so Esc also closes the
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageShopForm));
            this.dgShops = new DataGridView();
            this.colShopName = new DataGridViewTextBoxColumn();
            this.colDomainName = new DataGridViewTextBoxColumn();
            this.btnClose = new Button();
            this.label1 = new Label();
            this.txtShopName = new TextBox();
            this.btnDelete = new Button();
            this.btnSave = new Button();
            this.btnTest = new Button();
            this.txtServiceUrl = new TextBox();
            this.label6 = new Label();
            this.txtPassword = new TextBox();
            this.label5 = new Label();
            this.txtUsername = new TextBox();
            this.label4 = new Label();
            this.txtAgentPassword = new TextBox();
            this.txtAgentUsername = new TextBox();
            this.label9 = new Label();
            this.label10 = new Label();
            this.chkAgentNeedLogin = new CheckBox();
            this.txtAgentPort = new TextBox();
            this.txtAgentUrl = new TextBox();
            this.label8 = new Label();
            this.chkUseAgent = new CheckBox();
            this.label7 = new Label();
            this.groupBox1 = new GroupBox();
            this.txtIV = new TextBox();
            this.txtKey = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.header1 = new Header();
            ((System.ComponentModel.ISupportInitialize)(this.dgShops)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgShops
            // 
            this.dgShops.AllowUserToAddRows = false;
            this.dgShops.AllowUserToOrderColumns = true;
            this.dgShops.BackgroundColor = SystemColors.ControlLightLight;
            this.dgShops.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgShops.Columns.AddRange(new DataGridViewColumn[] {
                this.colShopName,
                this.colDomainName});
            this.dgShops.Location = new Point(12, 55);
            this.dgShops.Name = "dgShops";
            this.dgShops.RowHeadersVisible = false;
            this.dgShops.RowTemplate.Height = 23;
            this.dgShops.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgShops.Size = new Size(554, 178);
            this.dgShops.TabIndex = 0;
            this.dgShops.CurrentCellChanged += new EventHandler(this.dgShops_CurrentCellChanged);
            // 
            // colShopName
            // 
            this.colShopName.DataPropertyName = "ShopName";
            this.colShopName.HeaderText = "店铺名称";
            this.colShopName.Name = "colShopName";
            this.colShopName.ReadOnly = true;
            // 
            // colDomainName
            // 
            this.colDomainName.DataPropertyName = "DomainName";
            this.colDomainName.FillWeight = 400F;
            this.colDomainName.HeaderText = "店铺网址";
            this.colDomainName.Name = "colDomainName";
            this.colDomainName.ReadOnly = true;
            this.colDomainName.Width = 400;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(406, 597);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 89;
            this.btnClose.Text = "关闭(&C)";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(35, 267);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 84;
            this.label1.Text = "店铺名称：";
            // 
            // txtShopName
            // 
            this.txtShopName.Location = new Point(130, 258);
            this.txtShopName.MaxLength = 100;
            this.txtShopName.Name = "txtShopName";
            this.txtShopName.ReadOnly = true;
            this.txtShopName.Size = new Size(272, 21);
            this.txtShopName.TabIndex = 83;
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new Point(286, 597);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(96, 23);
            this.btnDelete.TabIndex = 88;
            this.btnDelete.Text = "删除店铺(&D)";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(165, 597);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(96, 23);
            this.btnSave.TabIndex = 87;
            this.btnSave.Text = "保存修改(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnTest
            // 
            this.btnTest.Location = new Point(50, 597);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new Size(93, 23);
            this.btnTest.TabIndex = 86;
            this.btnTest.Text = "测试连接(&T)";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new EventHandler(this.btnTest_Click_1);
            // 
            // txtServiceUrl
            // 
            this.txtServiceUrl.Location = new Point(130, 348);
            this.txtServiceUrl.MaxLength = 255;
            this.txtServiceUrl.Name = "txtServiceUrl";
            this.txtServiceUrl.Size = new Size(355, 21);
            this.txtServiceUrl.TabIndex = 77;
            this.txtServiceUrl.Text = "http://您的网店地址/api.asmx";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(35, 355);
            this.label6.Name = "label6";
            this.label6.Size = new Size(83, 12);
            this.label6.TabIndex = 79;
            this.label6.Text = "WEB服务地址：";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(130, 317);
            this.txtPassword.MaxLength = 64;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(272, 21);
            this.txtPassword.TabIndex = 76;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(35, 324);
            this.label5.Name = "label5";
            this.label5.Size = new Size(65, 12);
            this.label5.TabIndex = 78;
            this.label5.Text = "登录密码：";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new Point(130, 285);
            this.txtUsername.MaxLength = 64;
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new Size(272, 21);
            this.txtUsername.TabIndex = 74;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(35, 292);
            this.label4.Name = "label4";
            this.label4.Size = new Size(77, 12);
            this.label4.TabIndex = 75;
            this.label4.Text = "网店管理员：";
            // 
            // txtAgentPassword
            // 
            this.txtAgentPassword.Enabled = false;
            this.txtAgentPassword.Location = new Point(385, 553);
            this.txtAgentPassword.MaxLength = 100;
            this.txtAgentPassword.Name = "txtAgentPassword";
            this.txtAgentPassword.Size = new Size(100, 21);
            this.txtAgentPassword.TabIndex = 85;
            // 
            // txtAgentUsername
            // 
            this.txtAgentUsername.Enabled = false;
            this.txtAgentUsername.Location = new Point(106, 553);
            this.txtAgentUsername.MaxLength = 100;
            this.txtAgentUsername.Name = "txtAgentUsername";
            this.txtAgentUsername.Size = new Size(202, 21);
            this.txtAgentUsername.TabIndex = 84;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(338, 559);
            this.label9.Name = "label9";
            this.label9.Size = new Size(41, 12);
            this.label9.TabIndex = 73;
            this.label9.Text = "密码：";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(35, 559);
            this.label10.Name = "label10";
            this.label10.Size = new Size(53, 12);
            this.label10.TabIndex = 72;
            this.label10.Text = "用户名：";
            // 
            // chkAgentNeedLogin
            // 
            this.chkAgentNeedLogin.AutoSize = true;
            this.chkAgentNeedLogin.Enabled = false;
            this.chkAgentNeedLogin.Location = new Point(37, 531);
            this.chkAgentNeedLogin.Name = "chkAgentNeedLogin";
            this.chkAgentNeedLogin.Size = new Size(120, 16);
            this.chkAgentNeedLogin.TabIndex = 83;
            this.chkAgentNeedLogin.Text = "开启代理身份验证";
            this.chkAgentNeedLogin.UseVisualStyleBackColor = true;
            this.chkAgentNeedLogin.CheckedChanged += new EventHandler(this.chkAgentNeedLogin_CheckedChanged);
            // 
            // txtAgentPort
            // 
            this.txtAgentPort.Enabled = false;
            this.txtAgentPort.Location = new Point(385, 501);
            this.txtAgentPort.Name = "txtAgentPort";
            this.txtAgentPort.Size = new Size(100, 21);
            this.txtAgentPort.TabIndex = 82;
            this.txtAgentPort.Text = "80";
            // 
            // txtAgentUrl
            // 
            this.txtAgentUrl.Enabled = false;
            this.txtAgentUrl.Location = new Point(106, 501);
            this.txtAgentUrl.MaxLength = 255;
            this.txtAgentUrl.Name = "txtAgentUrl";
            this.txtAgentUrl.Size = new Size(202, 21);
            this.txtAgentUrl.TabIndex = 81;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(338, 507);
            this.label8.Name = "label8";
            this.label8.Size = new Size(41, 12);
            this.label8.TabIndex = 71;
            this.label8.Text = "端口：";
            // 
            // chkUseAgent
            // 
            this.chkUseAgent.AutoSize = true;
            this.chkUseAgent.Location = new Point(37, 479);
            this.chkUseAgent.Name = "chkUseAgent";
            this.chkUseAgent.Size = new Size(72, 16);
            this.chkUseAgent.TabIndex = 80;
            this.chkUseAgent.Text = "使用代理";
            this.chkUseAgent.UseVisualStyleBackColor = true;
            this.chkUseAgent.CheckedChanged += new EventHandler(this.chkUseAgent_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(35, 507);
            this.label7.Name = "label7";
            this.label7.Size = new Size(65, 12);
            this.label7.TabIndex = 69;
            this.label7.Text = "代理地址：";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtIV);
            this.groupBox1.Controls.Add(this.txtKey);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new Point(37, 384);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(448, 84);
            this.groupBox1.TabIndex = 78;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "安全密钥(请到网店后台->店铺管理->网店基本设置中去找对应的Key和IV)";
            // 
            // txtIV
            // 
            this.txtIV.Location = new Point(92, 55);
            this.txtIV.MaxLength = 100;
            this.txtIV.Name = "txtIV";
            this.txtIV.Size = new Size(309, 21);
            this.txtIV.TabIndex = 79;
            // 
            // txtKey
            // 
            this.txtKey.Location = new Point(92, 29);
            this.txtKey.MaxLength = 100;
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new Size(309, 21);
            this.txtKey.TabIndex = 78;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(59, 64);
            this.label2.Name = "label2";
            this.label2.Size = new Size(29, 12);
            this.label2.TabIndex = 66;
            this.label2.Text = "IV：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(53, 34);
            this.label3.Name = "label3";
            this.label3.Size = new Size(35, 12);
            this.label3.TabIndex = 65;
            this.label3.Text = "Key：";
            // 
            // header1
            // 
            this.header1.BackColor = SystemColors.Control;
            this.header1.CausesValidation = false;
            this.header1.Description = "管理您的Hishop网店，您可以修改或删除店铺信息";
            this.header1.DisplayImage = false;
            this.header1.Dock = DockStyle.Top;
            this.header1.ForeColor = SystemColors.WindowText;
            this.header1.Image = ((Image)(resources.GetObject("header1.Image")));
            this.header1.Location = new Point(0, 0);
            this.header1.Name = "header1";
            this.header1.Size = new Size(576, 49);
            this.header1.TabIndex = 3;
            this.header1.Title = "管理网上商店";
            // 
            // ManageShopForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(576, 639);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtShopName);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.txtServiceUrl);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtUsername);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtAgentPassword);
            this.Controls.Add(this.txtAgentUsername);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.chkAgentNeedLogin);
            this.Controls.Add(this.txtAgentPort);
            this.Controls.Add(this.txtAgentUrl);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.chkUseAgent);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dgShops);
            this.Controls.Add(this.header1);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(584, 673);
            this.MinimizeBox = false;
            this.Name = "ManageShopForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "管理店铺";
            this.Load += new EventHandler(this.ManageShopForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgShops)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Header header1;
        private DataGridView dgShops;
        private DataGridViewTextBoxColumn colShopName;
        private DataGridViewTextBoxColumn colDomainName;
        private Button btnClose;
        private Label label1;
        private TextBox txtShopName;
        private Button btnDelete;
        private Button btnSave;
        private Button btnTest;
        private TextBox txtServiceUrl;
        private Label label6;
        private TextBox txtPassword;
        private Label label5;
        private TextBox txtUsername;
        private Label label4;
        private TextBox txtAgentPassword;
        private TextBox txtAgentUsername;
        private Label label9;
        private Label label10;
        private CheckBox chkAgentNeedLogin;
        private TextBox txtAgentPort;
        private TextBox txtAgentUrl;
        private Label label8;
        private CheckBox chkUseAgent;
        private Label label7;
        private GroupBox groupBox1;
        private TextBox txtIV;
        private TextBox txtKey;
        private Label label2;
        private Label label3;
    }
}
