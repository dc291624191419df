using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using Nevron.Chart.WinForm;

using ZalraVo.Terminal.ControlsLibrary.OctPanel.Views;

namespace ZalraVo.Terminal.WPFNevronChart
{
	public class winFormChartHostUserCtrl : UserControl
	{
		private IContainer components;

		public NChartControl _nChartCtrl;

		public System.Windows.Forms.Integration.ElementHost elementHost1;

		private TradePanel tradePanel1;

		public winFormChartHostUserCtrl()
		{
			InitializeComponent();
		}

		public void ChangeTradePanelSize(double width, double height)
		{
			elementHost1.Size = new System.Drawing.Size((int)Math.Round(width), (int)Math.Round(height));
		}

		public void ChangeTradePanelVisibility(bool isEnabled)
		{
			if (isEnabled)
			{
				RecreateElementHost();
			}
			if (elementHost1 != null)
			{
				elementHost1.Visible = isEnabled;
			}
		}

		private void RecreateElementHost()
		{
			SuspendLayout();
			DisposeElementHost();
			CreateElementHost();
			ResumeLayout(performLayout: false);
			PerformLayout();
		}

		private void CreateElementHost()
		{
			try
			{
				elementHost1 = new System.Windows.Forms.Integration.ElementHost();
				elementHost1.AutoSize = true;
				elementHost1.Location = new System.Drawing.Point(4, 15);
				elementHost1.Name = "elementHost1";
				elementHost1.Size = new System.Drawing.Size(192, 52);
				elementHost1.TabIndex = 1;
				elementHost1.Text = "elementHost1";
				elementHost1.Visible = false;
				elementHost1.Child = tradePanel1;
				Controls.Add(elementHost1);
				Controls.SetChildIndex(elementHost1, 0);
			}
			catch
			{
			}
		}

		private void DisposeElementHost()
		{
			try
			{
				if (elementHost1 != null)
				{
					if (Controls.Contains(elementHost1))
					{
						Controls.Remove(elementHost1);
					}
					if (elementHost1.Child is FrameworkElement childElement)
					{
						SizeChangedEventHandler sizeChangedHandler = (SizeChangedEventHandler)Delegate.CreateDelegate(typeof(SizeChangedEventHandler), elementHost1, "childFrameworkElement_SizeChanged");
						childElement.SizeChanged -= sizeChangedHandler;
					}
					elementHost1.Child = null;
					elementHost1.Dispose();
					elementHost1 = null;
				}
			}
			catch
			{
			}
		}

		public TradePanel _TradePanel => tradePanel1;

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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ZalraVo.Terminal.WPFNevronChart.winFormChartHostUserCtrl));
			_nChartCtrl = new Nevron.Chart.WinForm.NChartControl();
			elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			tradePanel1 = new ZalraVo.Terminal.ControlsLibrary.OctPanel.Views.TradePanel();
			SuspendLayout();
			_nChartCtrl.AllowDrop = true;
			_nChartCtrl.AutoRefresh = false;
			_nChartCtrl.BackColor = System.Drawing.SystemColors.Control;
			_nChartCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			_nChartCtrl.InputKeys = new System.Windows.Forms.Keys[0];
			_nChartCtrl.Location = new System.Drawing.Point(0, 0);
			_nChartCtrl.Name = "_nChartCtrl";
			_nChartCtrl.Size = new System.Drawing.Size(743, 560);
			_nChartCtrl.TabIndex = 0;
			elementHost1.AutoSize = true;
			elementHost1.Location = new System.Drawing.Point(4, 15);
			elementHost1.Name = "elementHost1";
			elementHost1.Size = new System.Drawing.Size(192, 52);
			elementHost1.TabIndex = 1;
			elementHost1.Text = "elementHost1";
			elementHost1.Visible = false;
			elementHost1.Child = tradePanel1;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(elementHost1);
			base.Controls.Add(_nChartCtrl);
			base.Name = "winFormChartHostUserCtrl";
			base.Size = new System.Drawing.Size(743, 560);
			ResumeLayout(performLayout: false);
			PerformLayout();
		}
	}
}
