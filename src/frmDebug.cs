/*
 * Builds only a read-only grid that fills the 900 by 500 client area; nothing here loads data, so
 * the code that opens the form must fill DataGridView1.
 */
using System.Windows.Forms;

namespace TORNEVO
{
//================================================================================
//  機能      : frmDebug
//  処理説明  : 抽出データの一覧（F8）
//================================================================================
	public class frmDebug : Form
	{
		public DataGridView DataGridView1 = new DataGridView();

		public frmDebug()
		{
			this.DataGridView1.Dock = DockStyle.Fill;
			this.DataGridView1.ReadOnly = true;
			this.Controls.Add(this.DataGridView1);
			this.ClientSize = new System.Drawing.Size(900, 500);
			this.Text = "データ";
		}
	}
}
