/*
 * Static helpers that reshape string collections and DataTables: a DataTable becomes a SortedList
 * keyed by column name, each value an ArrayList of that column's cells in row order.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;

namespace MyLibrary.CollectionTools
{
	public class CollectionTool
	{
		public static object[] convertToObject(StringCollection collection)
		{
			object [] o = new object [collection.Count];
			int i=0;
			foreach(string s in collection)
			{
				o[i] =s;
				++i;
			}
			return o;
		}
		
		public static SortedList convertDataTableToSortedList(System.Data.DataTable dt)
		{
			SortedList list = new SortedList();
			
			for(int i=0;i<dt.Columns.Count;i++)
			{
                // SortedList orders its keys by column name, not by column position.
                list.Add(dt.Columns[i].ColumnName, convertDataTableToArrayList(dt,i));                
			}
			return list;	
		}

		public static ArrayList convertDataTableToArrayList(DataTable dt, int column)
		{
			return convertDataTableToArrayList(dt,column,0,dt.Rows.Count);
		}
		public static ArrayList convertDataTableToArrayList(DataTable dt, int column, int start, int end)
		{
			ArrayList list = new ArrayList();
			// start is inclusive and end exclusive, so start 2 and end 5 read rows 2, 3 and 4;
			// DBNull cells are added as they are.
			for(int i = start; i <end;i++)
			{
				list.Add(dt.Rows[i][column]);
			}

			return list;	
		}
	

	}
}
