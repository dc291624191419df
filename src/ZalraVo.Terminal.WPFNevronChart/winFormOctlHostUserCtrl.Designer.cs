using System.ComponentModel;
using System.Windows.Forms;

using ZalraVo.Terminal.ControlsLibrary.OctPanel.Views;

namespace ZalraVo.Terminal.WPFNevronChart
{
	public class winFormOctlHostUserCtrl : UserControl
	{
		private IContainer components;

		private System.Windows.Forms.Integration.ElementHost elementHost1;

		private TradePanel tradePanel1;

		public winFormOctlHostUserCtrl()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			tradePanel1 = new ZalraVo.Terminal.ControlsLibrary.OctPanel.Views.TradePanel();
			SuspendLayout();
			elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
			elementHost1.Location = new System.Drawing.Point(0, 0);
			elementHost1.Name = "elementHost1";
			elementHost1.Size = new System.Drawing.Size(192, 52);
			elementHost1.TabIndex = 0;
			elementHost1.Text = "elementHost1";
			elementHost1.Child = tradePanel1;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(elementHost1);
			base.Name = "winFormOctlHostUserCtrl";
			base.Size = new System.Drawing.Size(192, 52);
			ResumeLayout(false);
		}
	}
}
