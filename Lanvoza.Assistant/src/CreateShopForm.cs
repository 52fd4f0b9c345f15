/*
 * Creates a new shop from the connection details the user types (the same fields ManageShopForm
 * edits). Test and save both go through GetHiService, which builds the service from the current
 * box values and a password encrypted with the typed key and IV. Save first checks that no field
 * is empty, that the proxy port is a number and that no shop has the name yet, then tests the
 * connection, reads the shop's settings ("domain;version"), stores the shop with the encrypted
 * password, gives it its own copy of template/Data.mdb and an images folder, fills its lookup
 * data from the service the way DataUpdater does, and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Lanvoza.Assistant.Agent;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// 创建店铺
    /// </summary>
    public class CreateShopForm : Form
    {
        /// <summary>
        /// 初始化类<see cref="CreateShopForm"/>类的新实例
        /// </summary>
        public CreateShopForm()
        {
            // InitializeComponent builds the controls and wires the two check boxes and the Test
            // and Save buttons; the proxy boxes start disabled, so a new form begins with no
            // proxy.
            InitializeComponent();
        }

        /// <summary>
        /// 检查输入的店铺信息
        /// </summary>
        private bool CheckInput()
        {
            // The proxy boxes count only while they are enabled by their check boxes.
            if (txtShopName.Text.Trim().Length == 0 || txtServiceUrl.Text.Trim().Length == 0
                || txtUsername.Text.Trim().Length == 0 || txtPassword.Text.Length == 0
                || txtKey.Text.Trim().Length == 0 || txtIV.Text.Trim().Length == 0
                || (chkUseAgent.Checked && (txtAgentUrl.Text.Trim().Length == 0 || txtAgentPort.Text.Trim().Length == 0))
                || (chkAgentNeedLogin.Checked && (txtAgentUsername.Text.Trim().Length == 0 || txtAgentPassword.Text.Length == 0)))
            {
                MessageBox.Show("请填写完整的店铺信息!", "创建店铺", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The port is parsed here only as a test and the result is thrown away; GetHiService
            // and btnSave_Click parse it again with int.Parse, which cannot throw once this check
            // has passed.
            int port;
            if (chkUseAgent.Checked && !int.TryParse(txtAgentPort.Text.Trim(), out port))
            {
                MessageBox.Show("代理端口必须是数字!", "创建店铺", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The trimmed name is the key; the same trimmed text later becomes ShopName and the
            // folder name under shop/, so any non-null result means the name is taken.
            if (LocalHelper.GetShopInfo(txtShopName.Text.Trim()) != null)
            {
                MessageBox.Show("店铺名称已经存在，请换一个名称!", "创建店铺", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 测试与网站的连接
        /// </summary>
        private bool TestConnection()
        {
            try
            {
                // Test does not run CheckInput, so a non-numeric port makes int.Parse throw inside
                // GetHiService; the catch below turns that, and any service error, into a plain
                // false.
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
            // Left null when the proxy box is unchecked, and the factory receives it that way.
            ProxyInfo proxy = null;
            if (chkUseAgent.Checked)
            {
                proxy = new ProxyInfo();
                proxy.UseProxy = true;
                proxy.Host = txtAgentUrl.Text.Trim();
                proxy.Port = int.Parse(txtAgentPort.Text.Trim());
                proxy.NeedLogin = chkAgentNeedLogin.Checked;
                // Proxy credentials are copied only when login is required; otherwise Username and
                // Password keep their defaults.
                if (proxy.NeedLogin)
                {
                    proxy.Password = txtAgentPassword.Text;
                    proxy.Username = txtAgentUsername.Text.Trim();
                }
            }

            // The service gets the encrypted password, never the typed text; the URL and username
            // are trimmed as CheckInput checks them.
            return HiServiceFactory.GetServiceInstance(txtServiceUrl.Text.Trim(), txtUsername.Text.Trim(), this.GetEncryptPassword(), proxy);
        }

        /// <summary>
        /// 获取加密后的密码
        /// </summary>
        private string GetEncryptPassword()
        {
            // If the Cryptographer throws, for example on a key or IV it rejects, a message box
            // appears and the empty string is returned, so the caller still builds a service with
            // an empty password.
            string encryptedPassword = "";
            try
            {
                // Key and IV are trimmed before use, and the using block disposes the
                // Cryptographer even if Encrypt throws.
                using (Cryptographer crypto = new Cryptographer(false, true, this.txtKey.Text.Trim(), this.txtIV.Text.Trim()))
                {
                    encryptedPassword = crypto.Encrypt(this.txtPassword.Text);
                }
            }
            catch
            {
                MessageBox.Show("无效的密钥");
            }

            return encryptedPassword;
        }

        /// <summary>
        /// 测试与网店的连接
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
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
        /// 保存店铺
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Validation runs before the network call, so an empty field or a taken name is
            // reported without contacting the shop.
            if (!CheckInput())
            {
                return;
            }
            // This test builds its own service instance; another one is built right below from the
            // same box values.
            if (!TestConnection())
            {
                MessageBox.Show("无法连接到网店!", "测试连接", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            LanvozaService service = GetHiService();

            // "domain;version": DomainName is the part before ';', ShopVersion the part after it.
            string[] settings = service.GetSettings().Split(';');

            ShopInfo shop = new ShopInfo();
            shop.AdminName = txtUsername.Text.Trim();
            shop.DomainName = settings[0];
            shop.Enabled = true;
            // The password is encrypted again with the same key and IV, and only that encrypted
            // form is stored.
            shop.Password = this.GetEncryptPassword();
            shop.Key = txtKey.Text;
            shop.IV = txtIV.Text;
            shop.UseProxy = chkUseAgent.Checked;
            // The proxy fields are set only when the proxy is in use, mirroring GetHiService.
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

            // The shop record is stored before any files exist; if storing fails, the form stays
            // open and no folder is created.
            if (!LocalHelper.CreateShop(shop))
            {
                MessageBox.Show("创建店铺失败!", "创建", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The shop's own database is a copy of the template, beside its images folder.
            string shopPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "shop/" + shop.ShopName + "/";
            // CreateDirectory also creates the missing shop folder, for example ApplicationBase +
            // "shop/A/images/" for shop A. File.Copy does not overwrite, so it throws if that
            // Data.mdb already exists.
            Directory.CreateDirectory(shopPath + "images/");
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "template/Data.mdb", shopPath + "Data.mdb");

            // The five lookup downloads below run on the UI thread, so the wait cursor is all the
            // feedback the user gets until they finish.
            this.Cursor = Cursors.WaitCursor;
            // Each lookup list is fetched from the service and written for this shop by name, in
            // the order suppliers, product types, brand categories, categories, attributes.
            ShopHelper.UpdateSuppliers(service.GetSuppliers(), shop.ShopName);
            ShopHelper.UpdateProductTypes(service.GetProductTypes(), shop.ShopName);
            ShopHelper.UpdateBrandCategories(service.GetBrandCategories(), shop.ShopName);
            ShopHelper.UpdateCategories(service.GetCategories(), shop.ShopName);
            ShopHelper.UpdateAttributes(service.GetAttributes(), shop.ShopName);
            this.Cursor = Cursors.Default;

            MessageBox.Show("创建店铺成功!", "创建", MessageBoxButtons.OK, MessageBoxIcon.Information);
            // OK tells the caller a shop was created; the Close button returns Cancel through its
            // own DialogResult.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        ///启用|禁用控制
        /// </summary>
        private void chkUseAgent_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the proxy box also unchecks login, and that box's handler then disables
            // the proxy username and password boxes.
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
            // These boxes count in CheckInput only while this box is checked.
            this.txtAgentUsername.Enabled = this.chkAgentNeedLogin.Checked;
            this.txtAgentPassword.Enabled = this.chkAgentNeedLogin.Checked;
        }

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
            this.header1 = new Header();
            this.label1 = new Label();
            this.txtShopName = new TextBox();
            this.label4 = new Label();
            this.txtUsername = new TextBox();
            this.label5 = new Label();
            this.txtPassword = new TextBox();
            this.label6 = new Label();
            this.txtServiceUrl = new TextBox();
            this.groupBox1 = new GroupBox();
            this.txtIV = new TextBox();
            this.txtKey = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.chkUseAgent = new CheckBox();
            this.label7 = new Label();
            this.txtAgentUrl = new TextBox();
            this.label8 = new Label();
            this.txtAgentPort = new TextBox();
            this.chkAgentNeedLogin = new CheckBox();
            this.label10 = new Label();
            this.txtAgentUsername = new TextBox();
            this.label9 = new Label();
            this.txtAgentPassword = new TextBox();
            this.btnTest = new Button();
            this.btnSave = new Button();
            this.btnClose = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // header1
            // 
            this.header1.BackColor = SystemColors.Control;
            this.header1.CausesValidation = false;
            this.header1.Description = "添加您的网店，填写网店的连接信息和安全密钥";
            this.header1.DisplayImage = false;
            this.header1.Dock = DockStyle.Top;
            this.header1.ForeColor = SystemColors.WindowText;
            this.header1.Location = new Point(0, 0);
            this.header1.Name = "header1";
            this.header1.Size = new Size(576, 49);
            this.header1.TabIndex = 0;
            this.header1.Title = "创建网上商店";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(35, 75);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 20;
            this.label1.Text = "店铺名称：";
            // 
            // txtShopName
            // 
            this.txtShopName.Location = new Point(130, 66);
            this.txtShopName.MaxLength = 100;
            this.txtShopName.Name = "txtShopName";
            this.txtShopName.Size = new Size(272, 21);
            this.txtShopName.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(35, 100);
            this.label4.Name = "label4";
            this.label4.Size = new Size(77, 12);
            this.label4.TabIndex = 21;
            this.label4.Text = "网店管理员：";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new Point(130, 93);
            this.txtUsername.MaxLength = 64;
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new Size(272, 21);
            this.txtUsername.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(35, 132);
            this.label5.Name = "label5";
            this.label5.Size = new Size(65, 12);
            this.label5.TabIndex = 22;
            this.label5.Text = "登录密码：";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new Point(130, 125);
            this.txtPassword.MaxLength = 64;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new Size(272, 21);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.UseSystemPasswordChar = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(35, 163);
            this.label6.Name = "label6";
            this.label6.Size = new Size(83, 12);
            this.label6.TabIndex = 23;
            this.label6.Text = "WEB服务地址：";
            // 
            // txtServiceUrl
            // 
            this.txtServiceUrl.Location = new Point(130, 156);
            this.txtServiceUrl.MaxLength = 255;
            this.txtServiceUrl.Name = "txtServiceUrl";
            this.txtServiceUrl.Size = new Size(355, 21);
            this.txtServiceUrl.TabIndex = 4;
            this.txtServiceUrl.Text = "http://您的网店地址/api.asmx";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtIV);
            this.groupBox1.Controls.Add(this.txtKey);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new Point(37, 192);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(448, 84);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "安全密钥(请到网店后台->店铺管理->网店基本设置中去找对应的Key和IV)";
            // 
            // txtIV
            // 
            this.txtIV.Location = new Point(92, 55);
            this.txtIV.MaxLength = 100;
            this.txtIV.Name = "txtIV";
            this.txtIV.Size = new Size(309, 21);
            this.txtIV.TabIndex = 7;
            // 
            // txtKey
            // 
            this.txtKey.Location = new Point(92, 29);
            this.txtKey.MaxLength = 100;
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new Size(309, 21);
            this.txtKey.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(59, 64);
            this.label2.Name = "label2";
            this.label2.Size = new Size(29, 12);
            this.label2.TabIndex = 25;
            this.label2.Text = "IV：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(53, 34);
            this.label3.Name = "label3";
            this.label3.Size = new Size(35, 12);
            this.label3.TabIndex = 24;
            this.label3.Text = "Key：";
            // 
            // chkUseAgent
            // 
            this.chkUseAgent.AutoSize = true;
            this.chkUseAgent.Location = new Point(37, 287);
            this.chkUseAgent.Name = "chkUseAgent";
            this.chkUseAgent.Size = new Size(72, 16);
            this.chkUseAgent.TabIndex = 8;
            this.chkUseAgent.Text = "使用代理";
            this.chkUseAgent.UseVisualStyleBackColor = true;
            this.chkUseAgent.CheckedChanged += new EventHandler(this.chkUseAgent_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(35, 315);
            this.label7.Name = "label7";
            this.label7.Size = new Size(65, 12);
            this.label7.TabIndex = 26;
            this.label7.Text = "代理地址：";
            // 
            // txtAgentUrl
            // 
            this.txtAgentUrl.Enabled = false;
            this.txtAgentUrl.Location = new Point(106, 309);
            this.txtAgentUrl.MaxLength = 255;
            this.txtAgentUrl.Name = "txtAgentUrl";
            this.txtAgentUrl.Size = new Size(202, 21);
            this.txtAgentUrl.TabIndex = 9;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new Point(338, 315);
            this.label8.Name = "label8";
            this.label8.Size = new Size(41, 12);
            this.label8.TabIndex = 27;
            this.label8.Text = "端口：";
            // 
            // txtAgentPort
            // 
            this.txtAgentPort.Enabled = false;
            this.txtAgentPort.Location = new Point(385, 309);
            this.txtAgentPort.Name = "txtAgentPort";
            this.txtAgentPort.Size = new Size(100, 21);
            this.txtAgentPort.TabIndex = 10;
            this.txtAgentPort.Text = "80";
            // 
            // chkAgentNeedLogin
            // 
            this.chkAgentNeedLogin.AutoSize = true;
            this.chkAgentNeedLogin.Enabled = false;
            this.chkAgentNeedLogin.Location = new Point(37, 339);
            this.chkAgentNeedLogin.Name = "chkAgentNeedLogin";
            this.chkAgentNeedLogin.Size = new Size(120, 16);
            this.chkAgentNeedLogin.TabIndex = 11;
            this.chkAgentNeedLogin.Text = "开启代理身份验证";
            this.chkAgentNeedLogin.UseVisualStyleBackColor = true;
            this.chkAgentNeedLogin.CheckedChanged += new EventHandler(this.chkAgentNeedLogin_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new Point(35, 367);
            this.label10.Name = "label10";
            this.label10.Size = new Size(53, 12);
            this.label10.TabIndex = 28;
            this.label10.Text = "用户名：";
            // 
            // txtAgentUsername
            // 
            this.txtAgentUsername.Enabled = false;
            this.txtAgentUsername.Location = new Point(106, 361);
            this.txtAgentUsername.MaxLength = 100;
            this.txtAgentUsername.Name = "txtAgentUsername";
            this.txtAgentUsername.Size = new Size(202, 21);
            this.txtAgentUsername.TabIndex = 12;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new Point(338, 367);
            this.label9.Name = "label9";
            this.label9.Size = new Size(41, 12);
            this.label9.TabIndex = 29;
            this.label9.Text = "密码：";
            // 
            // txtAgentPassword
            // 
            this.txtAgentPassword.Enabled = false;
            this.txtAgentPassword.Location = new Point(385, 361);
            this.txtAgentPassword.MaxLength = 100;
            this.txtAgentPassword.Name = "txtAgentPassword";
            this.txtAgentPassword.Size = new Size(100, 21);
            this.txtAgentPassword.TabIndex = 13;
            // 
            // btnTest
            // 
            this.btnTest.Location = new Point(50, 405);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new Size(93, 23);
            this.btnTest.TabIndex = 14;
            this.btnTest.Text = "测试连接(&T)";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(165, 405);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(96, 23);
            this.btnSave.TabIndex = 15;
            this.btnSave.Text = "创建店铺(&S)";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(406, 405);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.TabIndex = 16;
            this.btnClose.Text = "关闭(&C)";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // CreateShopForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(576, 447);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.txtAgentPassword);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.txtAgentUsername);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.chkAgentNeedLogin);
            this.Controls.Add(this.txtAgentPort);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtAgentUrl);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.chkUseAgent);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.txtServiceUrl);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtUsername);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtShopName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.header1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreateShopForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "创建店铺";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// InitializeComponent never assigns this container, so Dispose finds it null and skips it.
        /// </summary>
        private IContainer components = null;
        private Header header1;
        private Label label1;
        private TextBox txtShopName;
        private Label label4;
        private TextBox txtUsername;
        private Label label5;
        private TextBox txtPassword;
        private Label label6;
        private TextBox txtServiceUrl;
        private GroupBox groupBox1;
        private TextBox txtIV;
        private TextBox txtKey;
        private Label label2;
        private Label label3;
        private CheckBox chkUseAgent;
        private Label label7;
        private TextBox txtAgentUrl;
        private Label label8;
        private TextBox txtAgentPort;
        private CheckBox chkAgentNeedLogin;
        private Label label10;
        private TextBox txtAgentUsername;
        private Label label9;
        private TextBox txtAgentPassword;
        private Button btnTest;
        private Button btnSave;
        private Button btnClose;
    }
}
