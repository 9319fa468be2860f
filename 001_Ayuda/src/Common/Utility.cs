/*
 * Static helpers: IsNull treats null and whitespace-only text as empty, and folderExistsOrCreate
 * creates the folder part of a file path when it is missing.
 */
using System;
using System.Windows.Forms;

namespace Ayuda.Common
{
	/// <summary>
	/// Utilityはここに含まれないロジックを記述する静的クラスです。
	/// </summary>
	public class Utility
	{
		private Utility(){}

		/// <summary>
		/// nullまたは空の場合trueを返却
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static bool IsNull(string data){
			if(data == null || data.Trim().Equals("")){
				return true;
			}
			return false;
		}

		/// <summary>
		/// 指定されたフォルダパスが存在しない場合は作成する。
		/// </summary>
		/// <param name="path">対象パス</param>
		/// <returns>作成できたらtrue</returns>
		public static bool folderExistsOrCreate(string path){
			// For C:\a\b.txt this gives C:\a; a bare file name gives an empty string, which IsNull
			// skips.
			string folderPath = System.IO.Path.GetDirectoryName(path);
			// フォルダのないファイル名のときは作るフォルダがない
			if(IsNull(folderPath) || System.IO.Directory.Exists(folderPath)){
				return true;
			}
			return System.IO.Directory.CreateDirectory(folderPath).Exists;
		}
	}
}
