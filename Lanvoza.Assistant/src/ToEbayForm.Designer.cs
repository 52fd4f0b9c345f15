namespace Lanvoza.Assistant
{
    partial class ToEbayForm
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

        private void InitializeComponent()
        {
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtEmsFee = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtYidiFee = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtTongchengFee = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.chkTuihuanhuo = new System.Windows.Forms.CheckBox();
            this.chkAnfutong = new System.Windows.Forms.CheckBox();
            this.txtFastFee = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtPostFee = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.dropFreight = new System.Windows.Forms.ComboBox();
            this.txtStartPrice = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.dropDay = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.dropNewOld = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dropSaleType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvProducts = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.exportFolderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(515, 535);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(423, 535);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 10;
            this.btnExport.Text = "导出(&E)";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtEmsFee);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.txtYidiFee);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.txtTongchengFee);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.chkTuihuanhuo);
            this.groupBox2.Controls.Add(this.chkAnfutong);
            this.groupBox2.Controls.Add(this.txtFastFee);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.txtPostFee);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.dropFreight);
            this.groupBox2.Controls.Add(this.txtStartPrice);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.dropDay);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.dropNewOld);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.dropSaleType);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(12, 291);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(578, 238);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "导出选项";
            // 
            // txtEmsFee
            // 
            this.txtEmsFee.Location = new System.Drawing.Point(411, 190);
            this.txtEmsFee.Name = "txtEmsFee";
            this.txtEmsFee.Size = new System.Drawing.Size(100, 21);
            this.txtEmsFee.TabIndex = 34;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(409, 175);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 12);
            this.label8.TabIndex = 33;
            this.label8.Text = "EMS：";
            // 
            // txtYidiFee
            // 
            this.txtYidiFee.Location = new System.Drawing.Point(217, 190);
            this.txtYidiFee.Name = "txtYidiFee";
            this.txtYidiFee.Size = new System.Drawing.Size(100, 21);
            this.txtYidiFee.TabIndex = 32;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(215, 175);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 31;
            this.label4.Text = "异地快递：";
            // 
            // txtTongchengFee
            // 
            this.txtTongchengFee.Location = new System.Drawing.Point(16, 190);
            this.txtTongchengFee.Name = "txtTongchengFee";
            this.txtTongchengFee.Size = new System.Drawing.Size(100, 21);
            this.txtTongchengFee.TabIndex = 30;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 175);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 29;
            this.label5.Text = "同城快递：";
            // 
            // chkTuihuanhuo
            // 
            this.chkTuihuanhuo.AutoSize = true;
            this.chkTuihuanhuo.Location = new System.Drawing.Point(411, 93);
            this.chkTuihuanhuo.Name = "chkTuihuanhuo";
            this.chkTuihuanhuo.Size = new System.Drawing.Size(108, 16);
            this.chkTuihuanhuo.TabIndex = 28;
            this.chkTuihuanhuo.Text = "提供退换货服务";
            this.chkTuihuanhuo.UseVisualStyleBackColor = true;
            // 
            // chkAnfutong
            // 
            this.chkAnfutong.AutoSize = true;
            this.chkAnfutong.Checked = true;
            this.chkAnfutong.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAnfutong.Location = new System.Drawing.Point(217, 93);
            this.chkAnfutong.Name = "chkAnfutong";
            this.chkAnfutong.Size = new System.Drawing.Size(84, 16);
            this.chkAnfutong.TabIndex = 23;
            this.chkAnfutong.Text = "支持安付通";
            this.chkAnfutong.UseVisualStyleBackColor = true;
            // 
            // txtFastFee
            // 
            this.txtFastFee.Location = new System.Drawing.Point(411, 141);
            this.txtFastFee.Name = "txtFastFee";
            this.txtFastFee.Size = new System.Drawing.Size(100, 21);
            this.txtFastFee.TabIndex = 22;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(409, 126);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 21;
            this.label11.Text = "邮政快递：";
            // 
            // txtPostFee
            // 
            this.txtPostFee.Location = new System.Drawing.Point(217, 140);
            this.txtPostFee.Name = "txtPostFee";
            this.txtPostFee.Size = new System.Drawing.Size(100, 21);
            this.txtPostFee.TabIndex = 18;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(215, 125);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(65, 12);
            this.label9.TabIndex = 17;
            this.label9.Text = "邮政平邮：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 126);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(65, 12);
            this.label7.TabIndex = 14;
            this.label7.Text = "运费承担：";
            // 
            // dropFreight
            // 
            this.dropFreight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropFreight.FormattingEnabled = true;
            this.dropFreight.Location = new System.Drawing.Point(16, 141);
            this.dropFreight.Name = "dropFreight";
            this.dropFreight.Size = new System.Drawing.Size(121, 20);
            this.dropFreight.TabIndex = 13;
            this.dropFreight.SelectedIndexChanged += new System.EventHandler(this.dropFreight_SelectedIndexChanged);
            // 
            // txtStartPrice
            // 
            this.txtStartPrice.Location = new System.Drawing.Point(16, 93);
            this.txtStartPrice.Name = "txtStartPrice";
            this.txtStartPrice.Size = new System.Drawing.Size(100, 21);
            this.txtStartPrice.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 78);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "起拍价：";
            // 
            // dropDay
            // 
            this.dropDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropDay.FormattingEnabled = true;
            this.dropDay.Location = new System.Drawing.Point(411, 47);
            this.dropDay.Name = "dropDay";
            this.dropDay.Size = new System.Drawing.Size(121, 20);
            this.dropDay.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(409, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "在线天数：";
            // 
            // dropNewOld
            // 
            this.dropNewOld.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropNewOld.FormattingEnabled = true;
            this.dropNewOld.Location = new System.Drawing.Point(217, 47);
            this.dropNewOld.Name = "dropNewOld";
            this.dropNewOld.Size = new System.Drawing.Size(121, 20);
            this.dropNewOld.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "出售方式：";
            // 
            // dropSaleType
            // 
            this.dropSaleType.DisplayMember = "Name";
            this.dropSaleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dropSaleType.FormattingEnabled = true;
            this.dropSaleType.Location = new System.Drawing.Point(16, 47);
            this.dropSaleType.Name = "dropSaleType";
            this.dropSaleType.Size = new System.Drawing.Size(121, 20);
            this.dropSaleType.TabIndex = 1;
            this.dropSaleType.ValueMember = "Code";
            this.dropSaleType.SelectedIndexChanged += new System.EventHandler(this.dropSaleType_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(215, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "新旧程度：";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lvProducts);
            this.groupBox1.Location = new System.Drawing.Point(12, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(578, 266);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "导出的商品";
            // 
            // lvProducts
            // 
            this.lvProducts.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader1});
            this.lvProducts.GridLines = true;
            this.lvProducts.Location = new System.Drawing.Point(16, 20);
            this.lvProducts.MultiSelect = false;
            this.lvProducts.Name = "lvProducts";
            this.lvProducts.Size = new System.Drawing.Size(545, 231);
            this.lvProducts.TabIndex = 12;
            this.lvProducts.UseCompatibleStateImageBehavior = false;
            this.lvProducts.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "商品编号";
            this.columnHeader4.Width = 63;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "商品名称";
            this.columnHeader5.Width = 312;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "商品价格";
            this.columnHeader1.Width = 83;
            // 
            // ToEbayForm
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(602, 567);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(610, 601);
            this.MinimizeBox = false;
            this.Name = "ToEbayForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "导出到易趣CSV文件";
            this.Load += new System.EventHandler(this.ToEbayForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkTuihuanhuo;
        private System.Windows.Forms.CheckBox chkAnfutong;
        private System.Windows.Forms.TextBox txtFastFee;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtPostFee;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox dropFreight;
        private System.Windows.Forms.TextBox txtStartPrice;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox dropDay;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox dropNewOld;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox dropSaleType;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListView lvProducts;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.TextBox txtEmsFee;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtYidiFee;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtTongchengFee;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.FolderBrowserDialog exportFolderBrowser;
    }
}
