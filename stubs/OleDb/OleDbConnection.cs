// Stand-in for the Excel OLE DB provider (System.Data.OleDb is not implemented under Mono, and the
// provider is Windows-only). Compiled into MyLibrary, where it takes the place of the framework's
// types. It reads the workbook named by "Data Source=" with the ExcelDataReader package.
using System.Data;
using System.Globalization;
using System.IO;
using ExcelDataReader;

namespace System.Data.OleDb
{
	/// <summary>
	/// Excelブックへの接続。開いたときにすべてのシートを読み込む。
	/// </summary>
	public class OleDbConnection
	{
		private string connectionString;
		private DataSet sheets;

		public OleDbConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		/// <summary>
		/// 接続文字列の Data Source のブックを読み込む。
		/// シートごとに、列名が F1, F2, … の表を作る(HDR=NO と同じ)。値のあるセルは文字列、空のセルは DBNull。
		/// </summary>
		public void Open()
		{
			int start = connectionString.IndexOf("Data Source=", StringComparison.OrdinalIgnoreCase);
			if (start == -1) { throw new InvalidOperationException("The connection string has no Data Source."); }
			start += "Data Source=".Length;
			int end = connectionString.IndexOf(';', start);
			string path = (end == -1 ? connectionString.Substring(start) : connectionString.Substring(start, end - start)).Trim();

			DataSet ds = new DataSet();
			using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
			{
				do
				{
					DataTable dt = ds.Tables.Add(reader.Name);
					while (reader.Read())
					{
						while (dt.Columns.Count < reader.FieldCount)
						{
							dt.Columns.Add("F" + (dt.Columns.Count + 1), typeof(string));
						}
						DataRow dr = dt.NewRow();
						for (int i = 0; i < reader.FieldCount; i++)
						{
							string text = Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
							dr[i] = (text == null || text.Length == 0) ? (object)DBNull.Value : text;
						}
						dt.Rows.Add(dr);
					}
				} while (reader.NextResult());
			}
			sheets = ds;
		}

		public void Close()
		{
			sheets = null;
		}

		/// <summary>
		/// シートの一覧。TABLE_NAME は "Sheet1$"、名前に空白などを含むときは "'My Sheet$'" とする。
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			DataTable tables = new DataTable("Tables");
			tables.Columns.Add("TABLE_CATALOG", typeof(string));
			tables.Columns.Add("TABLE_SCHEMA", typeof(string));
			tables.Columns.Add("TABLE_NAME", typeof(string));
			tables.Columns.Add("TABLE_TYPE", typeof(string));
			foreach (DataTable dt in getSheets().Tables)
			{
				tables.Rows.Add(null, null, isPlainName(dt.TableName) ? dt.TableName + "$" : "'" + dt.TableName + "$'", "TABLE");
			}
			return tables;
		}

		private static bool isPlainName(string name)
		{
			foreach (char c in name)
			{
				if (!char.IsLetterOrDigit(c) && c != '_') { return false; }
			}
			return true;
		}

		/// <summary>
		/// "[Sheet1$]" や "['My Sheet$']" で指定されたシートの写しを返す。
		/// </summary>
		internal DataTable getSheet(string tableName)
		{
			string name = tableName.Trim();
			if (name.Length > 1 && name[0] == '\'' && name[name.Length - 1] == '\'') { name = name.Substring(1, name.Length - 2); }
			if (name.EndsWith("$", StringComparison.Ordinal)) { name = name.Substring(0, name.Length - 1); }
			DataSet ds = getSheets();
			if (name.Length == 0 || !ds.Tables.Contains(name))
			{
				throw new InvalidOperationException("The sheet '" + tableName + "' does not exist in the workbook.");
			}
			return ds.Tables[name].Copy();
		}

		private DataSet getSheets()
		{
			if (sheets == null) { throw new InvalidOperationException("The connection is not open."); }
			return sheets;
		}
	}
}
