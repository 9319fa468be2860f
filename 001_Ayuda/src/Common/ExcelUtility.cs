/*
 * Reads an Excel workbook through a DBconnection that the caller supplies and this class keeps.
 * bookRead passes a file path to the connection. getSheetNameAll and getSheetName list sheet names
 * from the connection's table list. sheetRead returns a sheet's rows by running a "select *" query
 * against the same connection.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

using System.Data;

using MyLibrary.DBTools;
using Ayuda.Views;

namespace Ayuda.Common
{
    /// <summary>
    /// EXCELブックの参照処理
    /// </summary>
    public class ExcelUtility
    {

        private DBconnection conn;
        public ExcelUtility(DBconnection _conn)
        {
            conn = _conn;
        }

        /// <summary>
        /// パスを指定して、接続する
        /// </summary>
        /// <param name="path">接続するパス</param>
        public void bookRead(string path)
        {
            conn.getConnection(path);
        }      // bookRead
        /// <summary>
        /// EXCELのシート名を指定して、
        /// データテーブルに格納する。
        /// </summary>
        /// <param name="sheetName">シート名</param>
        /// <returns>シートの内容が入っているデータテーブル。</returns>
        public DataTable sheetRead(string sheetName)
        {
            
            // The sheet name goes inside square brackets with every "]" removed, so it cannot
            // close the bracket early. For example, "Sheet1$" becomes "select * from [Sheet1$]",
            // "a]b" becomes "[ab]", and null gives "select * from []".
            string sql = "select * from [" + (sheetName == null ? "" : sheetName.Replace("]", "")) + "]";
            return conn.executeSQLtoTable(sql);
        }        // sheetRead

        /// <summary>
        /// EXCELのシート名を全てを取得する。
        /// </summary>
        /// <returns>シートの一覧。</returns>
        public StringCollection getSheetNameAll()
        {
            StringCollection col = new StringCollection();
            foreach (DataRow rowTable in conn.getTableNameAll().Rows)
            {
                // The cast throws InvalidCastException if a TABLE_NAME cell holds DBNull instead
                // of a string.
                col.Add((string)rowTable["TABLE_NAME"]);
            }
            return col;
        }      // getSheetNameAll

        /// <summary>
        /// EXCELのシート名を取得する。
        /// (不要なテーブル名を除く)
        /// </summary>
        /// <returns>シートの一覧。</returns>
        public StringCollection getSheetName()
        {
            StringCollection col = new StringCollection();
            foreach (string key in getSheetNameAll())
            {
                if (key != null)
                {
                    // Keeps names ending in "$" or "$'" using an ordinal, case-sensitive test. For
                    // example, "Sheet1$" and "'My Sheet$'" pass, while "Sheet1$Print_Area" is
                    // dropped.
                    if (key.EndsWith("$", StringComparison.Ordinal) || key.EndsWith("$'", StringComparison.Ordinal))
                    {
                        col.Add(key);
                    }
                }  //  if
            }   //  foreach
            return col;
        }      // getSheetName
    }
}
