/*
 * Updates the lookup data (suppliers, types, brands, categories, attributes) of every enabled shop
 * from its web service. On load it hands the enabled shops to a DataUpdater and starts its thread;
 * each step the updater reports is added to the list, and the form closes itself when the updater
 * has finished. Both events come from the updater's thread, so their handlers are passed to the
 * form's own thread with BeginInvoke. The form has no close box: it closes only on Finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Lanvoza.Assistant.Common;
using Lanvoza.Assistant.Logic;

namespace Lanvoza.Assistant
{
    /// <summary>
    /// 更新店铺资料
    /// </summary>
    public class UpdaterForm : Form
    {
        private DataUpdater updater;

        /// <summary>
        /// 初始化类<see cref="UpdaterForm"/>类的新实例
        /// </summary>
        public UpdaterForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 加载窗体后开始更新
        /// </summary>
        private void UpdaterForm_Load(object sender, EventArgs e)
        {
            this.updater = new DataUpdater(this.components);
            foreach (ShopInfo shop in LocalHelper.GetAllShop().Values)
            {
                if (shop.Enabled)
                {
                    this.updater.ShopList.Add(shop);
                }
            }
            this.updater.ItemUpdated += new DataUpdater.ItemUpdatedHandler(this.updater_ItemUpdated);
            this.updater.Finished += new DataUpdater.AllUpdatedHandler(this.updater_Finished);
            this.updater.RunUpdateThread();
        }

        /// <summary>
        /// 显示正在更新的项目
        /// </summary>
        private void updater_ItemUpdated(string shopName, string nextItem)
        {
            this.BeginInvoke(new DataUpdater.ItemUpdatedHandler(this.ShowItem), shopName, nextItem);
        }

        private void ShowItem(string shopName, string nextItem)
        {
            string status = string.Format("正在更新店铺[{0}]的{1}...", shopName, nextItem);
            this.lblStatus.Text = status;
            this.lstItems.Items.Add(status);
            this.lstItems.TopIndex = this.lstItems.Items.Count - 1;
        }

        /// <summary>
        /// 更新完成后关闭窗体
        /// </summary>
        private void updater_Finished()
        {
            this.BeginInvoke(new MethodInvoker(this.Close));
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
            this.components = new Container();
            this.lblStatus = new Label();
            this.progressBar1 = new ProgressBar();
            this.lstItems = new ListBox();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(12, 14);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(149, 12);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "正在连接网店，请稍候...";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(14, 36);
            this.progressBar1.MarqueeAnimationSpeed = 50;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(406, 18);
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // lstItems
            // 
            this.lstItems.FormattingEnabled = true;
            this.lstItems.Location = new Point(14, 64);
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new Size(406, 148);
            this.lstItems.TabIndex = 2;
            // 
            // UpdaterForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(434, 226);
            this.ControlBox = false;
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblStatus);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpdaterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "更新店铺资料";
            this.Load += new EventHandler(this.UpdaterForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private IContainer components = null;
        private Label lblStatus;
        private ProgressBar progressBar1;
        private ListBox lstItems;
    }
}
