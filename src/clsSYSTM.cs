/*
 * Holds only a database connection and a reference to the shared mclsCommDB object, with no
 * behaviour of its own.
 */
using Oracle.DataAccess.Client;

namespace clsSYSTM
{
//================================================================================
//  機能      : mclsSYSTM
//  処理説明  : システム情報（接続と共通処理を持つ）
//================================================================================
	public class mclsSYSTM
	{
		public OracleConnection mcnnMate;
		public clsCommDB.mclsCommDB mobjcommDB;
	}
}
