/*
 * Wraps an XmlDocument used as a two-level settings file with values at root/tag1/tag2. The path
 * constructor loads the file or builds an empty document. getConfig and setConfig work in memory,
 * and close writes the document back to the same path.
 */
using System;
using System.Xml;
using System.IO;

namespace MyLibrary.XmlTools
{
	public class XmlUtility
	{
		private XmlDocument _xmlDoc;
		private XmlElement _xmlRoot;
		private string _xmlPath;

		public XmlUtility()
		{
			_xmlDoc = new XmlDocument();
		}
		
		public XmlUtility( string path)
		{
			if(path == null)
			{
				throw new ArgumentException("パスがNull");
			}		
			
			// A missing file gets a fresh document with a UTF-8 declaration and a root named after
			// the file, so a path ending in app.xml gives <app>; nothing is written until close.
			if(!File.Exists(path))
			{
				_xmlDoc = new XmlDocument();
				XmlDeclaration xmldecl =
					_xmlDoc.CreateXmlDeclaration("1.0","UTF-8",null);

				_xmlDoc.AppendChild(xmldecl);
				XmlElement root = 
					_xmlDoc.CreateElement(Path.GetFileNameWithoutExtension(path));
				_xmlDoc.AppendChild(root);
			}
			else
			{
				_xmlDoc = getXmlDocument(path);
			}			
			// getXmlDocument returns null for a file that cannot be parsed, which becomes this
			// exception.
			if(_xmlDoc == null)
			{
				throw new ArgumentException("ファイルが変");
			}
			_xmlRoot = _xmlDoc.DocumentElement;
			_xmlPath = path;	
		}
			

		//ReadString
		public void readXml( string xml)
		{
			_xmlDoc.XmlResolver = null;
			// LoadXml replaces the whole document, so the root is read again; _xmlPath is
			// unchanged.
			_xmlDoc.LoadXml(xml);
			_xmlRoot = _xmlDoc.DocumentElement;
		
		}

		//WriteString
		public override string ToString()
		{
			return _xmlDoc.InnerXml;
		}
		
		public void close()
		{
			_xmlDoc.Save(_xmlPath);
		}



		public string getConfig( string tagName1,string tagName2)
		{
			XmlElement element = getElement(_xmlRoot,tagName1,tagName2);
			// A missing level or a childless element gives an empty string, so absent settings
			// read as "".
			if(element != null)
				if(element.FirstChild != null)
					return element.FirstChild.Value;
			return ""; 
		}


		public void setConfig(string tagName1, string tagName2, string val)
		{
			// Missing levels are created under the root, so a first set adds both elements.
			XmlElement element1 = getElement( _xmlRoot, tagName1);
			if( element1 == null)
			{
				element1 = _xmlDoc.CreateElement( tagName1 );
				_xmlRoot.AppendChild( element1 );
			}

			XmlElement element2 = getElement( element1, tagName2);
			if(element2 == null)
			{
				element2 = _xmlDoc.CreateElement( tagName2);
				element1.AppendChild( element2);
			}

			// The InnerText assignment then replaces every child of the leaf with one text node
			// holding val.
			XmlText text;
			if( element2.FirstChild == null)
			{				
				text = _xmlDoc.CreateTextNode( val);
				element2.AppendChild( text);
			} 

			// 子がエレメントのときも値だけにする
			element2.InnerText = val;
		}

		private XmlDocument getXmlDocument( string path )
		{
			XmlDocument xmlDoc = null;
			try
			{
				xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.Load( path );
			}
			catch( Exception )
			{
				// 読めないファイルはnullを返す(コンストラクタで例外にする)
				xmlDoc = null;
			}
			return xmlDoc;
		}

		//XmlElement element の下にある2階層先までのエレメントを探して返す。
		private XmlElement getElement( XmlElement element, string tagName1, string tagName2)
		{
			XmlElement element1 = getElement(element,tagName1);
			if( element1 == null) return null;
			return getElement(element1, tagName2);
		}

		private XmlElement getElement( XmlElement element, string tagName)
		{
			try
			{
				// The indexer returns the first child element with that name, or null when there
				// is none.
				return element[tagName];
			}
			catch(Exception)
			{
			}
			return null;
		}
	}
}
