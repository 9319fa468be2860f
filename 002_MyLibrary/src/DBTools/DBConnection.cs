/*
 * Keeps open OleDb connections in a Hashtable keyed by file path, with one marked current in
 * connKey. getConnection opens or reselects a connection, and the queries and the no-argument
 * close act on the current one. The connection string joins the Provider, DataSource and
 * ExtendedProperties app settings around the path.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Configuration;

namespace MyLibrary.DBTools
{
	public class DBconnection
	{
		//２重管理はめんどくさいのでHashTableだけ持っておく
		private Hashtable connTable;
		private object connKey;


		//コンストラクタ
		public DBconnection()
		{
			connTable = new Hashtable();
		}

		//コネクションを取得して、結合リストに挿入
		public void getConnection(string path)
		{
			try
			{
				// The path becomes current before the open, so it stays current even when the open
				// below throws; a path already in the table is only reselected, not reopened.
				connKey = path;

				//みつからなかったら継ぎ足し
				if(!connTable.ContainsKey(connKey))
				{
					//configにDSNを書いておく。
					string DSN = ConfigurationSettings.AppSettings["Provider"]
                        +ConfigurationSettings.AppSettings["DataSource"]
                        +path+"; "
                        +ConfigurationSettings.AppSettings["ExtendedProperties"];

					OleDbConnection conn = new OleDbConnection(DSN);
					conn.Open();
					connTable.Add(connKey,conn);
				}

			}catch(Exception e)
			{
				Console.WriteLine(e.ToString());
				// 開けなかったことを呼び出し元に知らせる
				throw;
			}
		}

		//これはExcel専用メソッド
		public DataTable getTableNameAll()
		{
			// The restrictions filter catalog, schema, table name and type; only the fourth is
			// set, so every object of type TABLE is listed.
			return getOleDbConn().GetOleDbSchemaTable( OleDbSchemaGuid.Tables, new object[] { null,null,null,"TABLE" } ); 
		}

		public DataSet executeSQL(string sql)
		{
			try
			{
				OleDbCommand cmd = new OleDbCommand(sql,getOleDbConn());
				OleDbDataAdapter adapter = new OleDbDataAdapter();
				adapter.SelectCommand = cmd;
				DataSet ds = new DataSet();
				// Fill runs the query on the already open current connection and adds one
				// DataTable per result set.
				adapter.Fill(ds);
				return ds;

			}catch(Exception e)
			{
				Console.WriteLine(sql);
				Console.WriteLine(e.ToString());
				throw;
			}
		}

		public DataTable executeSQLtoTable(string sql)
		{
			try
			{
				OleDbCommand cmd = new OleDbCommand(sql,getOleDbConn());
				OleDbDataAdapter adapter = new OleDbDataAdapter();
				adapter.SelectCommand = cmd;
				DataTable dt= new DataTable();
				adapter.Fill(dt);
				return dt;

			}catch(Exception e)
			{
				Console.WriteLine(sql);
				Console.WriteLine(e.ToString());
				throw;
			}
		}


		//現在のコネクション解放
		public void close()
		{
			close(connKey);
		}
		//connKeyとして選択するときに開いているコネクションは指定できたほうがいいので
		//オーバーロード
		public void close(object key)
		{
			// The key must be open: the Hashtable gives null for an unknown key, and Close then
			// throws NullReferenceException.
			getOleDbConn(key).Close();
			connTable.Remove(key);
		}

		//全コネクション解放
		public void closeAll()
		{
			// Keys are copied first because close removes entries, and changing the Hashtable
			// while enumerating it would throw.
			foreach(object key in new ArrayList(connTable.Keys))
			{
				close(key);
			}
		}

		private OleDbConnection getOleDbConn()
		{
			return getOleDbConn(connKey);
		}

		private OleDbConnection getOleDbConn(object key)
		{
			return (OleDbConnection)connTable[key];
		}

		public void Dispose()
		{
		}
	}
}
