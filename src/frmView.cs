/*
 * Hosts one report Viewer filling the 880 by 700 client area; the form loads no document itself,
 * so the caller must give Viewer1 its document before the preview shows anything.
 */
using System.Windows.Forms;

namespace TORNEVO
{
//================================================================================
//  機能      : frmView
//  処理説明  : 発注書のプレビュー（F5）
//================================================================================
	public class frmView : Form
	{
		public GrapeCity.ActiveReports.Viewer.Win.Viewer Viewer1 = new GrapeCity.ActiveReports.Viewer.Win.Viewer();

		public frmView()
		{
			this.Viewer1.Dock = DockStyle.Fill;
			this.Controls.Add(this.Viewer1);
			this.ClientSize = new System.Drawing.Size(880, 700);
			this.Text = "プレビュー";
		}
	}
}
