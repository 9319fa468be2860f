/*
 * Checks the library helpers on their own: settings and data sets written to XML and read back,
 * SOAP and XmlSerializer round trips, collection conversions, and the workbook connection that
 * reads sheets as tables. Files are written to the working directory.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using MyLibrary.CollectionTools;
using MyLibrary.DBTools;
using MyLibrary.XmlTools;
using Xunit;

namespace Ayuda.Tests
{
	public class LibraryTests
	{
		/// <summary>
		/// Its one public field is what the item round trip has to restore.
		/// </summary>
		public class NamedItem : XmlItem
		{
			public string Name;
		}

		[Fact]
		public void XmlUtilitySettingIsReadBackFromTheSavedFile()
		{
			string path = Path.GetFullPath("setting-test.xml");
			File.Delete(path);
			XmlUtility xml = new XmlUtility(path);
			xml.setConfig("window", "width", "640");
			xml.close();
			XmlUtility read = new XmlUtility(path);
			Assert.Equal("640", read.getConfig("window", "width"));
			// A key that was never set reads as an empty string, not null.
			Assert.Equal("", read.getConfig("window", "height"));
			File.WriteAllText(path, "<window><width>");
			// Truncated XML makes the constructor throw ArgumentException, so a damaged file fails
			// when it is opened.
			Assert.Throws<System.ArgumentException>(() => new XmlUtility(path));
		}

		[Fact]
		public void XmlToolRoundTripsDataSetsListsAndItems()
		{
			DataSet ds = new DataSet("set");
			ds.Tables.Add("tbl").Columns.Add("名前", typeof(string));
			ds.Tables[0].Rows.Add("日本語の値");
			XmlTool.saveDataSet(ds, "dataset-test.xml");
			Assert.Equal("日本語の値", XmlTool.loadDataSet("set", "dataset-test.xml").Tables["tbl"].Rows[0]["名前"]);

			ArrayList list = new ArrayList(new object[] { "a", 1 });
			XmlTool.soapSerialize(list, "soap-test.xml");
			Assert.Equal(list.ToArray(), ((ArrayList)XmlTool.soapDeserialize("soap-test.xml")).ToArray());
			// A path under a missing directory has to throw rather than be ignored.
			Assert.ThrowsAny<System.Exception>(() => XmlTool.soapSerialize(list, "missing/soap-test.xml"));
			Assert.Equal(list.ToArray(), ((ArrayList)XmlTool.Deserialize(XmlTool.Serialize(list), typeof(ArrayList))).ToArray());

			NamedItem item = new NamedItem();
			item.Name = "項目";
			XmlTool.Serialize(item, "item-test.xml");
			Assert.Equal("項目", ((NamedItem)XmlTool.Deserialize(typeof(NamedItem), "item-test.xml")).Name);

			Assert.Null(XmlTool.loadDataSet("set", "missing.xml"));
			Assert.Null(XmlTool.Deserialize(typeof(NamedItem), "missing.xml"));
		}

		[Fact]
		public void CollectionToolGivesTheValuesInOrder()
		{
			StringCollection names = new StringCollection();
			names.AddRange(new string[] { "x", "y" });
			Assert.Equal(new object[] { "x", "y" }, CollectionTool.convertToObject(names));
			DataTable dt = new DataTable();
			dt.Columns.Add("b");
			dt.Columns.Add("a");
			for (int i = 0; i < 4; i++) { dt.Rows.Add("b" + i, "a" + i); }
			SortedList sorted = CollectionTool.convertDataTableToSortedList(dt);
			// SortedList orders keys by name, so column a comes first although it was added
			// second; each key maps to its column's values in row order.
			Assert.Equal("a", sorted.GetKey(0));
			Assert.Equal(new object[] { "a0", "a1", "a2", "a3" }, ((ArrayList)sorted["a"]).ToArray());
			// The arguments 0, 1, 3 give b1 and b2, which are rows 1 and 2 of column 0.
			Assert.Equal(new object[] { "b1", "b2" }, CollectionTool.convertDataTableToArrayList(dt, 0, 1, 3).ToArray());
		}

		[Fact]
		public void DBconnectionReadsSheetsOfAWorkbook()
		{
			DBconnection conn = new DBconnection();
			conn.getConnection(ExcelTests.Book);
			DataTable tables = conn.getTableNameAll();
			Assert.Equal("'My Sheet$'", tables.Rows[1]["TABLE_NAME"]);
			DataTable sheet = conn.executeSQLtoTable("select * from ['My Sheet$']");
			// Without a header row the columns are named F1 to F4; row 4 has dept_code in the
			// fourth column, and its empty first cell reads as DBNull.
			Assert.Equal("dept_code", sheet.Rows[4]["F4"]);
			Assert.Equal(System.DBNull.Value, sheet.Rows[4]["F1"]);
			// executeSQL returns a DataSet; the cell comes back as the string "3", not a number.
			Assert.Equal("3", conn.executeSQL("select * from [Sheet1$]").Tables[0].Rows[7][4]);
			Assert.ThrowsAny<System.Exception>(() => conn.executeSQLtoTable("select * from [Missing$]"));
			conn.close();
			conn.getConnection(ExcelTests.Book);
			conn.getConnection(Path.GetFullPath("data/BOOK2.XLS"));
			// After two opens, closeAll leaves no connection, so the next query throws.
			conn.closeAll();
			Assert.ThrowsAny<System.Exception>(() => conn.executeSQLtoTable("select * from [Other$]"));
			// Opening a workbook that doesn't exist throws.
			Assert.ThrowsAny<System.Exception>(() => conn.getConnection(Path.GetFullPath("missing.xls")));
		}
	}
}
