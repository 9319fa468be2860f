// Stand-in for the Excel OLE DB provider: fills tables from a sheet query (see OleDbConnection.cs).
namespace System.Data.OleDb
{
	/// <summary>
	/// SelectCommand の結果をデータセットや表に入れる
	/// </summary>
	public class OleDbDataAdapter
	{
		private OleDbCommand selectCommand;

		public OleDbCommand SelectCommand
		{
			get { return selectCommand; }
			set { selectCommand = value; }
		}

		/// <summary>結果を "Table" という名前の表で加え、行数を返す</summary>
		public int Fill(DataSet dataSet)
		{
			DataTable dt = selectCommand.execute();
			dt.TableName = "Table";
			dataSet.Tables.Add(dt);
			return dt.Rows.Count;
		}

		/// <summary>結果の列と行を表に加え、行数を返す</summary>
		public int Fill(DataTable dataTable)
		{
			DataTable dt = selectCommand.execute();
			foreach (DataColumn dc in dt.Columns)
			{
				if (!dataTable.Columns.Contains(dc.ColumnName)) { dataTable.Columns.Add(dc.ColumnName, dc.DataType); }
			}
			foreach (DataRow dr in dt.Rows)
			{
				dataTable.Rows.Add(dr.ItemArray);
			}
			return dt.Rows.Count;
		}
	}
}
