// Stand-in for the Excel OLE DB provider: the schema that DBconnection asks for (see OleDbConnection.cs).
namespace System.Data.OleDb
{
	/// <summary>
	/// スキーマの種類
	/// </summary>
	public sealed class OleDbSchemaGuid
	{
		/// <summary>テーブル(シート)の一覧</summary>
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
	}
}
