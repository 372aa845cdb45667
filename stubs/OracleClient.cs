//================================================================================
//  スタンドイン : Oracle サーバーと Oracle.DataAccess.Client の代わり
//  処理説明     : Oracle はここでは使えないため、Mono.Data.Sqlite（Mono の GAC）の
//                 SQLite ファイルに渡す。本プログラムの SQL が使う Oracle の書き方
//                 （NVL、外部結合の (+)、:名前 のバインド変数）を SQLite の書き方に直す。
//                 接続文字列の Data Source はデータベースファイル（プログラムの場所から）。
//================================================================================
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Oracle.DataAccess.Client
{
	public class OracleConnection
	{
		public string ConnectionString;
		internal SqliteConnection mcnnSqlite;

		public OracleConnection(string strConnectionString)
		{
			ConnectionString = strConnectionString;
		}

//================================================================================
//  機能      : Open
//  処理説明  : ファイルがなければサーバーがない時と同じく例外（ファイルは作らない）
//================================================================================
		public void Open()
		{
			DbConnectionStringBuilder udtBuilder = new DbConnectionStringBuilder();
			udtBuilder.ConnectionString = ConnectionString;
			// Data Source is treated as a file path relative to the program folder, not an Oracle
			// service name, and other keys such as User Id and Password are ignored.
			string strFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, udtBuilder["Data Source"].ToString());
			if (File.Exists(strFile) == false)
			{
				throw new FileNotFoundException("データベースに接続できません : " + strFile);
			}
			mcnnSqlite = new SqliteConnection("Data Source=" + strFile);
			mcnnSqlite.Open();
		}

		public void Close()
		{
			if (mcnnSqlite != null)
			{
				mcnnSqlite.Close();
			}
		}
	}

	public class OracleParameter
	{
		public string ParameterName;
		public object Value;

		public OracleParameter(string strName, object objValue)
		{
			ParameterName = strName;
			Value = objValue;
		}
	}

	public class OracleCommand
	{
		/// <summary>
		/// BindByName is ignored here: parameters are always bound by name, whereas ODP.NET binds
		/// by position unless BindByName is true.
		/// </summary>
		public bool BindByName;
		public List<OracleParameter> Parameters = new List<OracleParameter>();
		public string CommandText;
		public OracleConnection Connection;

		public OracleDataReader ExecuteReader()
		{
			return new OracleDataReader(fncSqlite作成().ExecuteReader());
		}

		public int ExecuteNonQuery()
		{
			using (SqliteCommand cmdSqlite = fncSqlite作成())
			{
				return cmdSqlite.ExecuteNonQuery();
			}
		}

		private SqliteCommand fncSqlite作成()
		{
			SqliteCommand cmdSqlite = new SqliteCommand(fncSQL変換(CommandText), Connection.mcnnSqlite);
			foreach (OracleParameter prm in Parameters)
			{
				cmdSqlite.Parameters.Add(new SqliteParameter(":" + prm.ParameterName.TrimStart(':'), prm.Value));
			}
			return cmdSqlite;
		}

//================================================================================
//  機能      : fncSQL変換
//  処理説明  : NVL → IFNULL、「and X = B.列(+)」 → FROM の B を LEFT JOIN B ON X = B.列
//================================================================================
		private static string fncSQL変換(string strSQL)
		{
			Dictionary<string, List<string>> dicJoin = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

			strSQL = Regex.Replace(strSQL, @"\bNVL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
			// Only a (+) condition written after AND is rewritten, and only within the first
			// FROM…WHERE; Oracle itself accepts the (+) operator in any WHERE condition.
			strSQL = Regex.Replace(strSQL, @"\s+and\s+([\w.:]+)\s*=\s*(\w+)\.(\w+)\s*\(\+\)", delegate (Match m)
			{
				string strAlias = m.Groups[2].Value;
				if (dicJoin.ContainsKey(strAlias) == false)
				{
					dicJoin.Add(strAlias, new List<string>());
				}
				dicJoin[strAlias].Add(m.Groups[1].Value + " = " + strAlias + "." + m.Groups[3].Value);
				return "";
			}, RegexOptions.IgnoreCase);

			if (dicJoin.Count == 0)
			{
				return strSQL;
			}

			Group grpFrom = Regex.Match(strSQL, @"\bFROM\s+(.+?)\s+WHERE\b", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1];
			List<string> lstTable = new List<string>();
			string strJoin = "";
			foreach (string strItem in grpFrom.Value.Split(','))
			{
				string[] strWords = strItem.Trim().Split(' ');
				string strAlias = strWords[strWords.Length - 1];
				if (dicJoin.ContainsKey(strAlias))
				{
					strJoin += " LEFT JOIN " + strItem.Trim() + " ON " + string.Join(" AND ", dicJoin[strAlias]);
				}
				else
				{
					lstTable.Add(strItem.Trim());
				}
			}
			return strSQL.Substring(0, grpFrom.Index) + string.Join(", ", lstTable) + strJoin + strSQL.Substring(grpFrom.Index + grpFrom.Length);
		}
	}

//================================================================================
//  機能      : OracleDataReader
//  処理説明  : SQLite の DataReader にそのまま渡す（DataTable.Load で読める）
//================================================================================
	public class OracleDataReader : DbDataReader
	{
		private DbDataReader mrdrSqlite;

		internal OracleDataReader(DbDataReader rdrSqlite)
		{
			mrdrSqlite = rdrSqlite;
		}

		public override bool IsClosed { get { return mrdrSqlite.IsClosed; } }
		public override void Close() { mrdrSqlite.Close(); }
		public override bool Read() { return mrdrSqlite.Read(); }
		public override bool NextResult() { return mrdrSqlite.NextResult(); }
		public override DataTable GetSchemaTable() { return mrdrSqlite.GetSchemaTable(); }
		public override int Depth { get { return mrdrSqlite.Depth; } }
		public override int FieldCount { get { return mrdrSqlite.FieldCount; } }
		public override bool HasRows { get { return mrdrSqlite.HasRows; } }
		public override int RecordsAffected { get { return mrdrSqlite.RecordsAffected; } }
		public override object this[int ordinal] { get { return mrdrSqlite[ordinal]; } }
		public override object this[string name] { get { return mrdrSqlite[name]; } }
		public override string GetName(int ordinal) { return mrdrSqlite.GetName(ordinal); }
		public override int GetOrdinal(string name) { return mrdrSqlite.GetOrdinal(name); }
		public override string GetDataTypeName(int ordinal) { return mrdrSqlite.GetDataTypeName(ordinal); }
		public override Type GetFieldType(int ordinal) { return mrdrSqlite.GetFieldType(ordinal); }
		public override object GetValue(int ordinal) { return mrdrSqlite.GetValue(ordinal); }
		public override int GetValues(object[] values) { return mrdrSqlite.GetValues(values); }
		public override bool IsDBNull(int ordinal) { return mrdrSqlite.IsDBNull(ordinal); }
		public override bool GetBoolean(int ordinal) { return mrdrSqlite.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return mrdrSqlite.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return mrdrSqlite.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return mrdrSqlite.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return mrdrSqlite.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override DateTime GetDateTime(int ordinal) { return mrdrSqlite.GetDateTime(ordinal); }
		public override decimal GetDecimal(int ordinal) { return mrdrSqlite.GetDecimal(ordinal); }
		public override double GetDouble(int ordinal) { return mrdrSqlite.GetDouble(ordinal); }
		public override float GetFloat(int ordinal) { return mrdrSqlite.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return mrdrSqlite.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return mrdrSqlite.GetInt16(ordinal); }
		public override int GetInt32(int ordinal) { return mrdrSqlite.GetInt32(ordinal); }
		public override long GetInt64(int ordinal) { return mrdrSqlite.GetInt64(ordinal); }
		public override string GetString(int ordinal) { return mrdrSqlite.GetString(ordinal); }
		public override IEnumerator GetEnumerator() { return mrdrSqlite.GetEnumerator(); }
	}
}
