/*
 * Runs each UI test in a child process and supplies the tests' fixtures. Parent and Exec start
 * this assembly under mono with the test name. Main finds the test method by that name and turns
 * its outcome into an exit code, and Parent fails the host test with the child's output when that
 * code is not 0. Inside the child, subDB rebuilds the database and send folder, and subRun starts
 * frmTORNEVO and runs the test body on the dialog while closing and recording modal forms. Query,
 * subWait and subKey support the checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORNEVO.Tests
{
//================================================================================
//  機能      : ProgramRun
//  処理説明  : テストの本体は子プロセス（このアセンブリが入口、引数はテスト名だけ）で
//              Main と同じく frmTORNEVO を動かす。テストホストの引数や場所を見せないため
//================================================================================
	public static class ProgramRun
	{
		/// <summary>
		/// Base directory of the running assembly; the database, schema, INI, LOG and FAX paths are
		/// all built from it.
		/// </summary>
		public static readonly string strDir = AppDomain.CurrentDomain.BaseDirectory;
		public static readonly string strSendDir = Path.Combine(strDir, "send");
		/// <summary>
		/// Only subRun's modal timer fills these lists, and they are never cleared; each test runs
		/// in its own child process, so they start empty.
		/// </summary>
		public static List<Form> lstModal = new List<Form>();
		public static List<string> lstMessage = new List<string>();

		/// <summary>
		/// Master rows: two stores, suppliers 100 and 200 with fax numbers, TANTO 7 and one product
		/// with JAN 49001.
		/// </summary>
		public const string MASTER =
			"INSERT INTO TENPO VALUES (1, 1, '本店', '03-1111-1111', '03-1111-1112', '東京都', '1F');" +
			"INSERT INTO TENPO VALUES (1, 2, '支店', '06-2222-2221', '06-2222-2222', '大阪府', '');" +
			"INSERT INTO SIIRE VALUES (1, 100, '山田商事', '045-100-0001');" +
			"INSERT INTO SIIRE VALUES (1, 200, '川村物産', '045-200-0002');" +
			"INSERT INTO TANTO VALUES (1, 7, '佐藤');" +
			"INSERT INTO SYOHN VALUES (1, 1, '49001', '鉛筆');";

		public static string Order(int intTenpo, int intSiire, int intDate, int intDenp, int intGyo = 1, int intHahou = 2, int intTanto = 7, string strJan = "49001")
		{
			return "INSERT INTO HACYU (KAISYA,S_DATE,TENPO,SIIRE,DENP,GYO,KUBN,HAHOU,TOKUBAI,TANTO,JAN,KOSU,UKIN,DKIN,NDATE,MEMO1) VALUES " +
				$"(1,{intDate},{intTenpo},{intSiire},{intDenp},{intGyo},1,{intHahou},0,{intTanto},'{strJan}',2,100.5,120,{intDate + 5},'');";
		}

		// テストホストでは子プロセスでこのテストを動かして True、子プロセスでは False
		public static bool Parent(string strOption = "", [CallerMemberName] string strTest = "")
		{
			// In the child the entry assembly is this one, so the caller goes on to run the body.
			if (Assembly.GetEntryAssembly() == typeof(ProgramRun).Assembly)
			{
				return false;
			}
			string strOut;
			// An option such as /DEBUG follows the test name as a second argument; the child's
			// output becomes the assertion message.
			int intRtn = Exec(Path.Combine(strDir, "TORNEVO.Tests.exe"), strTest + " " + strOption, out strOut);
			Assert.True(intRtn == 0, strOut);
			return true;
		}

		public static int Exec(string strExe, string strArgs, out string strOut)
		{
			// --debug makes mono put line numbers in the child's exception traces.
			ProcessStartInfo psi = new ProcessStartInfo("mono", "--debug \"" + strExe + "\" " + strArgs);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.WorkingDirectory = strDir;
			Process p = Process.Start(psi);
			// The child gets 60 seconds; one that hangs is killed, and the test fails with
			// whatever it wrote.
			bool blnEnd = p.WaitForExit(60000);
			if (blnEnd == false)
			{
				p.Kill();
			}
			strOut = p.StandardOutput.ReadToEnd();
			Assert.True(blnEnd, "ends by itself " + strOut);
			return p.ExitCode;
		}

		[STAThread]
		public static int Main(string[] args)
		{
			// args[0] is the test name, and the first type in the assembly with a public method of
			// that name wins.
			MethodInfo m = typeof(ProgramRun).Assembly.GetTypes().Select(t => t.GetMethod(args[0])).First(x => x != null);
			try
			{
				m.Invoke(Activator.CreateInstance(m.DeclaringType), null);
				return 0;
			}
			catch (TargetInvocationException ex)
			{
				// Assertion failures arrive wrapped; printing the inner exception sends its
				// message and trace through standard output back to Parent.
				Console.WriteLine(ex.InnerException);
				return 1;
			}
		}

		// スキーマから作り直したデータベース、空の送信作業フォルダ
		public static void subDB(string strSQL)
		{
			// The file is replaced on every call, so each test starts from schema.sql plus its own
			// rows.
			File.Delete(Path.Combine(strDir, "TORNEVO.db"));
			using (SqliteConnection cnn = new SqliteConnection("Data Source=" + Path.Combine(strDir, "TORNEVO.db")))
			{
				cnn.Open();
				SqliteCommand cmd = cnn.CreateCommand();
				cmd.CommandText = File.ReadAllText(Path.Combine(strDir, "schema.sql")) + strSQL;
				cmd.ExecuteNonQuery();
			}
			if (Directory.Exists(strSendDir))
			{
				Directory.Delete(strSendDir, true);
			}
			Directory.CreateDirectory(strSendDir);
			// Set in this process only, so the code under test sees it, and so do child processes
			// started afterwards, such as TORNEVO.exe in the unattended test.
			Environment.SetEnvironmentVariable("STARFAX_SENDFOLDER", strSendDir);
		}

		public static DataTable Query(string strSQL)
		{
			DataTable dtb = new DataTable();
			using (SqliteConnection cnn = new SqliteConnection("Data Source=" + Path.Combine(strDir, "TORNEVO.db")))
			{
				cnn.Open();
				// A new connection per call reads what the program has written; integers load as
				// Int64.
				dtb.Load(new SqliteCommand(strSQL, cnn).ExecuteReader());
			}
			return dtb;
		}

		// Main と同じく frmTORNEVO を動かし、画面が出たら act。モーダル画面は閉じて記録する
		public static void subRun(Action<frmTemplate> act)
		{
			ExceptionDispatchInfo exAct = null;
			Timer tmrAct = new Timer();
			// Both are WinForms timers, so their ticks run on the UI thread and still fire inside
			// nested modal message loops.
			Timer tmrModal = new Timer();
			tmrModal.Interval = 100;
			tmrModal.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				{
					// Every modal form except the dialog is closed, which lets a PerformClick that
					// opened it return.
					if (f.Modal && f != modTORNEVO.gFrmプリント範囲)
					{
						lstModal.Add(f);
						// The text comes from a private msgbox_text field when the form has one;
						// other forms record null.
						object objText = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);
						lstMessage.Add(objText as string);
						f.Close();
					}
				}
			};
			tmrAct.Interval = 300;
			tmrAct.Tick += delegate
			{
				frmTemplate dlg = modTORNEVO.gFrmプリント範囲;
				if (dlg != null && dlg.Visible)
				{
					// Stopped first so the body runs only once, even while its clicks pump nested
					// message loops.
					tmrAct.Stop();
					try
					{
						act(dlg);
					}
					catch (Exception ex)
					{
						// Captured, not thrown, so the dialog still closes and the loop can end;
						// it is rethrown after Application.Run with its original stack.
						exAct = ExceptionDispatchInfo.Capture(ex);
					}
					dlg.Close();
				}
			};
			tmrAct.Start();
			tmrModal.Start();
			Application.Run(new frmTORNEVO());
			tmrModal.Stop();
			if (exAct != null)
			{
				exAct.Throw();
			}
		}

		public static void subWait(Func<bool> fnc)
		{
			Stopwatch sw = Stopwatch.StartNew();
			// Gives up without failing after ten seconds; callers assert the condition themselves
			// afterwards.
			while (!fnc() && sw.ElapsedMilliseconds < 10000)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
		}

		// キーが画面に届いた時（KeyPreview）と同じく OnKeyDown を呼ぶ
		public static void subKey(frmTemplate dlg, Keys key)
		{
			// OnKeyDown is protected on Control, hence the reflection; the dialog's key handling
			// runs directly, without focus or message routing.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { new KeyEventArgs(key) });
		}
	}
}
