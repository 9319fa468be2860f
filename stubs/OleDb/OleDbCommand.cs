// Stand-in for the Excel OLE DB provider: a query on a sheet (see OleDbConnection.cs).
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
	/// <summary>
	/// "select * from [シート名]" を実行するコマンド
	/// </summary>
	public class OleDbCommand
	{
		private string commandText;
		private OleDbConnection connection;

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			this.commandText = commandText;
			this.connection = connection;
		}

		/// <summary>シートの行を表で返す</summary>
		internal DataTable execute()
		{
			Match m = Regex.Match(commandText, @"^\s*select\s+\*\s+from\s+\[(.*)\]\s*$", RegexOptions.IgnoreCase);
			if (!m.Success)
			{
				throw new InvalidOperationException("Only \"select * from [sheet]\" is supported: " + commandText);
			}
			if (connection == null) { throw new InvalidOperationException("The command has no connection."); }
			return connection.getSheet(m.Groups[1].Value);
		}
	}
}
