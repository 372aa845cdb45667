/*
 * Exercises the TORNEVO order-sheet dialog end to end through the helpers in ProgramRun. Most
 * tests begin with Parent(): the test host only starts a child process that runs the same test
 * again, and the real body runs in that child. Each body rebuilds the database with subDB and
 * drives the shown dialog inside subRun by clicking function buttons or sending keys. It then
 * checks the list view, the recorded modal forms and messages, the send folder and the HACYU
 * table. The last three tests run in the host process, and one of them starts TORNEVO.exe itself.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static TORNEVO.Tests.ProgramRun;

namespace TORNEVO.Tests
{
	public class JobTests
	{
		[Fact]
		public void Start_ShowsDialogWithHeaderKeysAndOtherNames()
		{
			if (Parent()) return;
			// The three SNAME rows carry 3, 1 and 2 in their last column, and the assertion below
			// expects them in gintNotUse, gintAddrType and gintAddrSiire in that order.
			subDB(MASTER + "INSERT INTO SNAME VALUES (1,999,20,'',3); INSERT INTO SNAME VALUES (1,999,69,'',1); INSERT INTO SNAME VALUES (1,999,86,'',2);");
			Directory.CreateDirectory(Path.Combine(strDir, "FAX"));
			// A leftover file is placed in the FAX folder so the start-up can be shown to empty
			// it.
			File.WriteAllText(Path.Combine(strDir, "FAX", "old.Tiff"), "");
			subRun(dlg =>
			{
				Assert.Equal("TORNEVO", dlg.CntHP.mcntHP_NAME[1]);
				Assert.StartsWith("Ver 1.0.0", dlg.CntHP.mcntHP_NAME[2]);
				Assert.True(dlg.txt店舗From.Visible && dlg.txt年月日To.Visible);
				// In this run only the F1, F3, F6 and F12 buttons are visible.
				Assert.Equal(new[] { 1, 3, 6, 12 }, Enumerable.Range(1, 12).Where(n => dlg.CntFP.mbtnF[n].Visible));
				Assert.Equal(new[] { 3, 1, 2 }, new[] { modTORNEVO.gintNotUse, modTORNEVO.gintAddrType, modTORNEVO.gintAddrSiire });
				Assert.Empty(Directory.GetFiles(Path.Combine(strDir, "FAX")));
			});
			// Checked after the dialog has closed: the log names the child's executable,
			// TORNEVO.Tests.exe, as the parameter it read.
			Assert.Contains("取得パラメータ : " + Path.Combine(strDir, "TORNEVO.Tests.exe"), File.ReadAllText(Path.Combine(strDir, "LOG", "TORNEVO.log")));
		}

		[Fact]
		public void F12_SendsOneSheetPerStoreAndSupplier_ThenFindsNothing()
		{
			if (Parent()) return;
			// Orders 501 (two lines) and 502 share store 1 and supplier 100, so they go on one
			// sheet, and 601 makes a second sheet for supplier 200. Order 701 is stored with HAHOU
			// 1 instead of the default 2, and it is neither listed, sent nor stamped.
			subDB(MASTER + Order(1, 100, 20261210, 501) + Order(1, 100, 20261210, 501, 2) + Order(1, 100, 20261210, 502)
				+ Order(1, 200, 20261210, 601) + Order(2, 100, 20261210, 701, 1, 1));
			subRun(dlg =>
			{
				dlg.CntFP.mbtnF[12].PerformClick();
				ListViewItem.ListViewSubItemCollection lvItem = dlg.ListView1.Items[0].SubItems;
				// The sheet row holds one date per slip, the slip numbers 501 and 502 once each,
				// the default TANTO 7 and the result.
				Assert.Equal(new[] { "山田商事", "本店", "2026/12/10, 2026/12/10", "501, 502", "7", "  ○ 成功" }, lvItem.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
				Assert.Equal(new[] { "川村物産", "  ○ 成功" }, new[] { dlg.ListView1.Items[1].Text, dlg.ListView1.Items[1].SubItems[5].Text });
				Assert.Equal(2, dlg.ListView1.Items.Count);

				// A second F12 finds nothing because every sent order now has SENDDATE set.
				dlg.CntFP.mbtnF[12].PerformClick();
				Assert.Equal("該当するデータがありません。", dlg.CntFP.mcntFPstrMsg);
			});
			Assert.Equal(2, Directory.GetFiles(strSendDir, "*.SFD").Length);
			string[] strSend = File.ReadAllLines(Path.Combine(strSendDir, "送信記録.txt"));
			// Each line of the send record is tab-separated, with the supplier's fax number from
			// SIIRE in the second field, one line per sheet.
			Assert.Equal(new[] { "045-100-0001", "045-200-0002" }, strSend.Select(x => x.Split('\t')[1]));
			// SQLite integers come back as Int64, hence the long literals; both lines of 501 are
			// stamped.
			Assert.Equal(new object[] { 501L, 501L, 502L, 601L }, Query("SELECT DENP FROM HACYU WHERE SENDDATE > 0 ORDER BY DENP").Rows.Cast<DataRow>().Select(r => r[0]));
		}

		[Fact]
		public void F12_NoSendFolder_SendsNothing()
		{
			if (Parent()) return;
			subDB(MASTER + Order(1, 100, 20261210, 501));
			// Cleared after subDB has set it, so F12 cannot find the send folder.
			Environment.SetEnvironmentVariable("STARFAX_SENDFOLDER", null);
			subRun(dlg =>
			{
				dlg.CntFP.mbtnF[12].PerformClick();
				Assert.Empty(dlg.ListView1.Items);
			});
			Assert.StartsWith("送信作業フォルダを取得出来ませんでした。", lstMessage.Single());
			Assert.Empty(Directory.GetFiles(strSendDir));
			Assert.Equal(0L, Query("SELECT SENDDATE FROM HACYU").Rows[0][0]);
		}

		// 更新の失敗は日付の欄に、送信の失敗は結果の欄に出て、前の仕入先の結果は持ち越さない
		[Fact]
		public void F12_FailedUpdateAndFailedSend_ShowInTheirOwnRows()
		{
			if (Parent()) return;
			// Supplier 300 has an empty fax number, and the trigger makes every HACYU update for
			// supplier 100 abort.
			subDB(MASTER + "INSERT INTO SIIRE VALUES (1, 300, '番号なし', '');" + Order(1, 100, 20261210, 501) + Order(1, 300, 20261210, 801)
				+ "CREATE TRIGGER NG BEFORE UPDATE ON HACYU WHEN OLD.SIIRE = 100 BEGIN SELECT RAISE(ABORT, 'NG'); END;");
			subRun(dlg =>
			{
				dlg.CntFP.mbtnF[12].PerformClick();
				// Supplier 100's sheet is sent but stamping its orders fails, so the failure shows
				// in the date column while the result column reads success.
				Assert.Equal(new[] { "  × 失敗", "  ○ 成功" }, new[] { dlg.ListView1.Items[0].SubItems[2].Text, dlg.ListView1.Items[0].SubItems[5].Text });
				// Supplier 300's sheet cannot be sent, so its row shows the date and a failed
				// result instead of carrying over the row above.
				Assert.Equal(new[] { "2026/12/10", "  × 失敗" }, new[] { dlg.ListView1.Items[1].SubItems[2].Text, dlg.ListView1.Items[1].SubItems[5].Text });
			});
			// Neither the aborted update nor the unsent sheet leaves any order stamped.
			Assert.Equal(0, Query("SELECT * FROM HACYU WHERE SENDDATE > 0").Rows.Count);
		}

		// 発注日が変わると、開いたグループを同じ GRP の空行で４行にしてから次の GRP
		[Fact]
		public void F12_PadsTheOpenGroupWithinOneGRP()
		{
			if (Parent()) return;
			// Same store and supplier, but the dates 20261210 and 20261211 differ, so 502 starts a
			// second group.
			subDB(MASTER + Order(1, 100, 20261210, 501) + Order(1, 100, 20261211, 502));
			subRun(dlg => dlg.CntFP.mbtnF[12].PerformClick());
			Assert.Equal(new[] { "1", "1", "1", "1", "2", "2", "2", "2" }, modTORNEVO.gdtbTableMain.Rows.Cast<DataRow>().Select(r => r["GRP"].ToString()));
			// 501 fills the first of group 1's four rows, the three padding rows carry DENP 0, and
			// 502 opens group 2.
			Assert.Equal(new[] { "501", "0", "0", "0", "502" }, modTORNEVO.gdtbTableMain.Rows.Cast<DataRow>().Take(5).Select(r => r["DENP"].ToString()));
		}

		// F8（/DEBUG）: マスタのない発注も名前を空で残し、入力した範囲で絞る
		[Fact]
		public void F8_ShowsMatchingRows_NarrowedByTypedRanges()
		{
			if (Parent("/DEBUG")) return;
			// Order 502 uses supplier 999, TANTO 99 and JAN 49999, and 503 uses store 3; none of
			// these are in MASTER, so their names come back empty while the rows stay.
			subDB(MASTER + Order(1, 100, 20261210, 501) + Order(1, 999, 20261211, 502, 1, 2, 99, "49999") + Order(3, 100, 20261210, 503) + Order(2, 200, 20261212, 601));
			subRun(dlg =>
			{
				Func<string> F8 = delegate
				{
					dlg.CntFP.mbtnF[8].PerformClick();
					// The F8 result opens as a modal frmDebug, which subRun's timer closes and
					// appends to lstModal before PerformClick returns; the grid's DataTable is
					// read after that.
					DataTable dtb = (DataTable)((frmDebug)lstModal.Last()).DataGridView1.DataSource;
					return string.Join(",", dtb.Rows.Cast<DataRow>().Select(r => r["DENP"] + ":" + r["TENPO_NM"] + ":" + r["SIIRE_NM"] + ":" + r["JAN_NM"] + ":" + r["TANTO_NM"]));
				};
				// With the ranges as first shown, the rows come in store order: 501 and 502 at
				// store 1, 601 at store 2, 503 at store 3.
				Assert.Equal("501:本店:山田商事:鉛筆:佐藤,502:本店:::,601:支店:川村物産::佐藤,503::山田商事::佐藤", F8());
				dlg.txt店舗From.Text = "1";
				dlg.txt店舗To.Text = "1";
				Assert.Equal("501:本店:山田商事:鉛筆:佐藤,502:本店:::", F8());
				dlg.txt店舗From.Text = "0";
				dlg.txt店舗To.Text = "99999";
				dlg.txt日付From.Text = "2026/12/10";
				dlg.txt日付To.Text = "2026/12/11";
				dlg.txt仕入先From.Text = "100";
				dlg.txt仕入先To.Text = "200";
				// Dates 20261210 to 20261211 drop 601 (20261212), and suppliers 100 to 200 drop
				// 502 (999), which leaves 501 and 503.
				Assert.Equal("501:本店:山田商事:鉛筆:佐藤,503::山田商事::佐藤", F8());
				// 納品日が From だけ（Disp 1）でも、/ を除いた日付で絞る
				dlg.txt日付From.Text = "0";
				dlg.txt日付To.Text = "9999/99/99";
				dlg.txt年月日To.Visible = false;
				dlg.txt年月日From.Text = "2026/12/15";
				// Order sets NDATE to S_DATE + 5, so 501 and 503 have 20261215 and match, while
				// 601 has 20261217.
				Assert.Equal("501:本店:山田商事:鉛筆:佐藤,503::山田商事::佐藤", F8());
			});
		}

		[Fact]
		public void F5_PreviewsTheOrderSheet()
		{
			if (Parent("/DEBUG")) return;
			subDB(MASTER + Order(1, 100, 20261210, 501) + Order(1, 100, 20261210, 501, 2));
			subRun(dlg =>
			{
				dlg.CntFP.mbtnF[5].PerformClick();
				frmView frm = (frmView)lstModal.Single();
				// The preview is the only modal form of this run, and its document must have a
				// single page.
				Assert.Single(frm.Viewer1.Document.Pages);
				// The two lines of slip 501 take one row of the sheet, and the other three rows of
				// the group are padding with DENP 0.
				Assert.Equal(new[] { "501", "0", "0", "0" }, modTORNEVO.gdtbTableMain.Rows.Cast<DataRow>().Select(r => r["DENP"].ToString()));
			});
		}

		[Fact]
		public void F6_DisablesTheDialogUntilTheProgramEnds()
		{
			if (Parent()) return;
			subDB(MASTER);
			// The script only sleeps one second, which gives a window in which the dialog stays
			// disabled; chmod makes it executable.
			string strScript = Path.Combine(strDir, "confirm.sh");
			File.WriteAllText(strScript, "#!/bin/sh\nsleep 1\n");
			System.Diagnostics.Process.Start("chmod", "+x " + strScript).WaitForExit();
			subRun(dlg =>
			{
				// F6 runs the program named in the first item's mstrMemo2.
				dlg.gudt項目Data[0].mstrMemo2 = strScript;
				dlg.CntFP.mbtnF[6].PerformClick();
				Assert.False(dlg.Enabled);
				System.Collections.Generic.List<int> lstKey = new System.Collections.Generic.List<int>();
				dlg.Frmプリント範囲_Out += n => lstKey.Add(n);
				// An F12 key sent while the dialog is disabled must raise no Out event.
				subKey(dlg, Keys.F12);
				// Messages are pumped so the re-enabling can happen on the UI thread, for at most
				// ten seconds.
				subWait(() => dlg.Enabled);
				Assert.True(dlg.Enabled);
				subKey(dlg, Keys.F12);
				Assert.Equal(new[] { 12 }, lstKey);
			});
		}

		[Fact]
		public void F1_StaysWhileStarFaxRuns_ThenEnds()
		{
			if (Parent()) return;
			subDB(MASTER);
			// With STARFAX.MON in the send folder, F1 shows a message and leaves the form open.
			File.WriteAllText(Path.Combine(strSendDir, "STARFAX.MON"), "");
			bool blnClosed = false;
			subRun(dlg =>
			{
				dlg.FormClosed += delegate { blnClosed = true; };
				dlg.CntFP.mbtnF[1].PerformClick();
				Assert.StartsWith("スターＦＡＸが起動しています。", lstMessage.Single());
				Assert.False(blnClosed);
				File.Delete(Path.Combine(strSendDir, "STARFAX.MON"));
				dlg.CntFP.mbtnF[1].PerformClick();
				// The closing is awaited by pumping messages until FormClosed has set the flag.
				subWait(() => blnClosed);
				Assert.True(blnClosed);
			});
		}

		// キーは出していて（mcntFPintF_FUNC）使える（Fkey）時だけ Out を起こす
		[Fact]
		public void Keys_RaiseOutOnlyWhenOfferedAndUsable()
		{
			if (Parent()) return;
			subDB(MASTER);
			subRun(dlg =>
			{
				System.Collections.Generic.List<int> lstKey = new System.Collections.Generic.List<int>();
				dlg.Frmプリント範囲_Out += n => lstKey.Add(n);
				// F3 is offered and usable, so it raises Out 3; F5 is not offered in this run and
				// raises nothing.
				subKey(dlg, Keys.F3);
				subKey(dlg, Keys.F5);
				// Clearing Fkey[3] and reapplying it with subFkey_Function silences both the F3
				// key and the F3 button.
				dlg.Fkey[3] = false;
				dlg.subFkey_Function();
				subKey(dlg, Keys.F3);
				dlg.CntFP.mbtnF[3].PerformClick();
				Assert.Equal(new[] { 3 }, lstKey);
			});
		}

		[Fact]
		public void UnattendedRun_SendsTheRangeAndEnds()
		{
			// With no Parent call, the host runs TORNEVO.exe directly against this database.
			subDB(MASTER + Order(1, 100, 20261210, 501) + Order(2, 100, 20261210, 701));
			string strOut;
			Assert.Equal(0, Exec(Path.Combine(strDir, "TORNEVO.exe"), "1 1 0 0 0 0 0 0 0 0", out strOut));
			// With these arguments only store 1's order 501 is stamped and one SFD is written; 701
			// at store 2 stays unsent.
			Assert.Equal(new object[] { 501L }, Query("SELECT DENP FROM HACYU WHERE SENDDATE > 0").Rows.Cast<DataRow>().Select(r => r[0]));
			Assert.Single(Directory.GetFiles(strSendDir, "*.SFD"));
		}

		[Fact]
		public void CommonStart_FailsWithoutSettingsOrDatabase()
		{
			clsCommDB.mclsCommDB objCommDB = new clsCommDB.mclsCommDB();
			objCommDB.mstrPATH = Path.Combine(strDir, "nothing");
			// Starts from a folder that does not exist, so there are no settings to read.
			if (Directory.Exists(objCommDB.mstrPATH)) Directory.Delete(objCommDB.mstrPATH, true);
			Assert.False(objCommDB.pfc共通開始());
			Directory.CreateDirectory(Path.Combine(strDir, "nothing", "INI"));
			// The settings are copied from the real ones but point at nothing.db, which does not
			// exist, so the start must fail without creating that file.
			File.WriteAllText(Path.Combine(strDir, "nothing", "INI", "初期設定.xml"), File.ReadAllText(Path.Combine(strDir, "INI", "初期設定.xml")).Replace("TORNEVO.db", "nothing.db"));
			Assert.False(objCommDB.pfc共通開始());
			Assert.False(File.Exists(Path.Combine(strDir, "nothing.db")));
		}

		[Fact]
		public void OtherName_NotFound_ReturnsFalse()
		{
			// Only SUB 20 exists, so the lookup of SUB 69 under KAISYA 1 and MAIN 999 must return
			// false.
			subDB(MASTER + "INSERT INTO SNAME VALUES (1,999,20,'',3);");
			clsCommDB.mclsCommDB objCommDB = new clsCommDB.mclsCommDB();
			objCommDB.mstrPATH = strDir;
			Assert.True(objCommDB.pfc共通開始());
			clsSNAME.mclsSNAME objSname = new clsSNAME.mclsSNAME();
			objSname.mcnnMate = objCommDB.mcnnMate;
			objSname.mudtSNAME[0].mintKAISYA = 1;
			objSname.mudtSNAME[0].mintMAIN = 999;
			objSname.mudtSNAME[0].mlngSUB = 69;
			Assert.False(objSname.fncその他名_get());
			objCommDB.mcnnMate.Close();
		}
	}
}
