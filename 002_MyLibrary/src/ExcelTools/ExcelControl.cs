namespace MyLibrary.ExcelTools
{
	/// <summary>
	/// Excelのファイルを操作するクラス
	/// </summary>
	public class ExcelControl
	{
		/// <summary>
		/// Has no members besides this empty constructor.
		/// </summary>
		public	ExcelControl()
		{
		}

	}
}
