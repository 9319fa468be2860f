/*
 * Serializable holder of a file name, which XmlTool uses to place the item's XML file.
 */
using System;

namespace MyLibrary.XmlTools
{
    [Serializable]
	public class XmlItem
	{
		private string _fileName;
		public string FileName{get{return _fileName;} set{_fileName = value;}}

		//コンストラクタ
		public XmlItem()
		{}
		public XmlItem(string name)
		{
            FileName = name;
		}
	}
}
