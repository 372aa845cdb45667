//================================================================================
//  スタンドイン : 帳票エンジン GrapeCity ActiveReports の代わり（レンダラーは作り直さない）
//  処理説明     : Run() は DataSource の各行をその値の１行としてページ画像に並べる。
//                 TiffExport はそのページを TIFF に書き、Viewer はページを表示する。
//================================================================================
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace GrapeCity.ActiveReports
{
	public class SectionDocument
	{
		public List<Bitmap> Pages = new List<Bitmap>();
	}

	public class SectionReport
	{
		public object DataSource;
		public SectionDocument Document = new SectionDocument();

//================================================================================
//  機能      : Run
//  処理説明  : 行ごとに空でない値を並べて書く。ページに入らなければ次のページ
//================================================================================
		public void Run()
		{
			Font fntLine = new Font(FontFamily.GenericSansSerif, 9);
			Graphics g = null;
			float sngY = 30;

			Document.Pages.Clear();
			subPage追加(ref g);
			foreach (DataRow row in ((DataTable)DataSource).Rows)
			{
				List<string> lstValue = new List<string>();
				foreach (object objValue in row.ItemArray)
				{
					if (objValue.ToString() != "")
					{
						lstValue.Add(objValue.ToString());
					}
				}
				string strLine = string.Join(" ", lstValue);
				float sngHeight = g.MeasureString(strLine, fntLine, 767).Height;
				if (sngY + sngHeight > 1139)
				{
					subPage追加(ref g);
					sngY = 30;
				}
				g.DrawString(strLine, fntLine, Brushes.Black, new RectangleF(30, sngY, 767, sngHeight));
				sngY = sngY + sngHeight + 4;
			}
		}

		private void subPage追加(ref Graphics g)
		{
			Bitmap bmpPage = new Bitmap(827, 1169);
			g = Graphics.FromImage(bmpPage);
			g.Clear(Color.White);
			Document.Pages.Add(bmpPage);
		}
	}
}

namespace GrapeCity.ActiveReports.Export.Image.Tiff.Section
{
	public class TiffExport
	{
		public bool Dither;

//================================================================================
//  機能      : Export
//  処理説明  : ページを縦に並べた１枚の TIFF ファイルを書く
//================================================================================
		public void Export(GrapeCity.ActiveReports.SectionDocument udtDocument, string strPATH)
		{
			// Writes all pages into one tall single-page image, whereas ActiveReports' TiffExport
			// writes each report page as a separate TIFF page.
			int intHeight = 0;
			foreach (Bitmap bmpPage in udtDocument.Pages)
			{
				intHeight = intHeight + bmpPage.Height;
			}
			using (Bitmap bmpTiff = new Bitmap(827, intHeight))
			{
				using (Graphics g = Graphics.FromImage(bmpTiff))
				{
					intHeight = 0;
					foreach (Bitmap bmpPage in udtDocument.Pages)
					{
						g.DrawImage(bmpPage, 0, intHeight);
						intHeight = intHeight + bmpPage.Height;
					}
				}
				using (FileStream fs = new FileStream(strPATH, FileMode.Create))
				{
					bmpTiff.Save(fs, ImageFormat.Tiff);
				}
			}
		}
	}
}

namespace GrapeCity.ActiveReports.Viewer.Win
{
	public class Viewer : Panel
	{
		public GrapeCity.ActiveReports.SectionDocument Document;

		public Viewer()
		{
			AutoScroll = true;
			BackColor = Color.Gray;
			DoubleBuffered = true;
		}

//================================================================================
//  機能      : OnPaint
//  処理説明  : Document のページを上から順に描く
//================================================================================
		protected override void OnPaint(PaintEventArgs e)
		{
			int intY = 10;
			if (Document != null)
			{
				foreach (Bitmap bmpPage in Document.Pages)
				{
					e.Graphics.DrawImage(bmpPage, 10 + AutoScrollPosition.X, intY + AutoScrollPosition.Y);
					intY = intY + bmpPage.Height + 10;
				}
			}
			AutoScrollMinSize = new Size(847, intY);
			base.OnPaint(e);
		}
	}
}
