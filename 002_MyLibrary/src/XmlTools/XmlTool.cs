/*
 * Static helpers that save objects and DataSets as files or strings. SoapFormatter writes whole
 * object graphs to a path or to an in-memory string. DataSets are written in code page 932 with
 * their schema. XmlItem objects go through XmlSerializer. Overloads without a path resolve file
 * names against the executing assembly's folder via getFolderPath.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Data;
using System.Xml;
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml.Serialization;

namespace MyLibrary.XmlTools
{
	/// <summary>
	/// XMl用のユーティリティクラス。
	/// </summary>
	public class XmlTool
	{
		//コンストラクタ
		public XmlTool()
		{}	
        
		//SOAPシリアライズ/デシリアライズ
		//#######################
		public static void soapSerialize( Object obj, string path )
		{
			FileStream stream = null;
			try
			{

				SoapFormatter formatter = new SoapFormatter();
				// FileMode.Create overwrites an existing file; a failure is logged and rethrown,
				// and finally still closes the stream.
				stream = new FileStream( path, FileMode.Create );
				formatter.Serialize( stream, obj );
			}
			catch( Exception e )
			{
				Console.WriteLine( e.ToString() );
				// 書けなかったことを呼び出し元に知らせる
				throw;
			}
			finally
			{
				if( stream != null )
					stream.Close();
			}
		}

		//デシリアライスしたオブジェクトをObject型でReturnしてくるので注意
		public static Object soapDeserialize( String path )
		{
			FileStream stream = null;
			try
			{
				// A missing file, or any failure while opening or reading, yields null; exceptions
				// are only logged, so callers must test for null and cast the result.
				if( File.Exists( path ))
				{
					SoapFormatter formatter = new SoapFormatter();
					stream = new FileStream( path, FileMode.Open );
					return formatter.Deserialize( stream );
				}
			}
			catch( Exception e )
			{
				Console.WriteLine( e.ToString() );
			}
			finally
			{
				if( stream != null )
					stream.Close();
			}
			return null;
		}

		//DataSetシリアライズ/デシリアライズ
		////////////////////////////////////
		//path指定バージョン
		public static void saveDataSet( DataSet ds, string filePath )
		{
			FileStream stream = null;
			XmlTextWriter xtw = null;


			stream = new FileStream(filePath,FileMode.Create);
			xtw = new XmlTextWriter(stream,System.Text.Encoding.GetEncoding( 932 ));
			// 宣言にShift_JISと書いてから、そのエンコーディングで書き出す
			xtw.WriteStartDocument();
			// WriteSchema embeds the table schema, so ReadSchema in loadDataSet can rebuild the
			// tables and column types; the reader takes the encoding from the declaration written
			// above.
			ds.WriteXml( xtw, XmlWriteMode.WriteSchema);
			xtw.Close();
			xtw = null;
			stream.Close();
			stream = null;

		}

		//以下はデフォルト(実行フォルダ)
		public static void setDataSet( DataSet ds, string fileName )
		{
			FileStream stream = null;
			XmlTextWriter xtw = null;


			// Same output as saveDataSet, but the file goes into the assembly's folder under
			// fileName.
			stream = new FileStream(getFolderPath() + fileName,FileMode.Create);
			xtw = new XmlTextWriter(stream,System.Text.Encoding.GetEncoding( 932 ));
			// 宣言にShift_JISと書いてから、そのエンコーディングで書き出す
			xtw.WriteStartDocument();
			ds.WriteXml( xtw, XmlWriteMode.WriteSchema);
			xtw.Close();
			xtw = null;
			stream.Close();
			stream = null;

		}

		//path指定
		public static DataSet loadDataSet( string name, string filePath )
		{
			DataSet ds = null;
			FileStream stream = null;
			XmlTextReader xtr = null;

			if(!File.Exists(filePath))
			{
				return null;
			}

			// name becomes the DataSet's name, and the embedded schema in the file supplies the
			// tables.
			ds = new DataSet( name );
			stream = new FileStream(filePath,FileMode.Open);
			xtr = new XmlTextReader(stream);
			try
			{
				// With no resolver, external entities and DTD references are not fetched while
				// reading.
				xtr.XmlResolver = null;
				ds.ReadXml(xtr, XmlReadMode.ReadSchema);
			}
			finally
			{
				// 読めなくてもファイルを閉じる
				xtr.Close();
				xtr = null;
				stream.Close();
				stream = null;
			}

			return ds;
		}

		//以下はデフォルト(実行フォルダ)
		public static DataSet getDataSet( string name, string fileName )
		{
			DataSet ds = null;
			FileStream stream = null;
			XmlTextReader xtr = null;
		
			// The existence check and the open below both use the assembly-folder path, so
			// fileName is relative to it.
			if(!XmlTool.XmlFileExists(fileName))
			{
				return null;
			}

			ds = new DataSet( name );
			stream = new FileStream(getFolderPath() + fileName, FileMode.Open);
			xtr = new XmlTextReader(stream);
			try
			{
				xtr.XmlResolver = null;
				ds.ReadXml(xtr, XmlReadMode.ReadSchema);
			}
			finally
			{
				// 読めなくてもファイルを閉じる
				xtr.Close();
				xtr = null;
				stream.Close();
				stream = null;
			}

			return ds;
		}

		//######################################################################
		//インスタンスをXML文字列にシリアライズ　
		//
		public static string Serialize(object obj)
		{
			//到達型オブジェクトの配列を作成し、
			Type[] types = new Type[1];
			//渡されたオブジェクトの型をセットして
			types[0] = obj.GetType();
			//オーバーロードされている Serialize() に投げる。
			return Serialize(obj, types);
		}

		public static string Serialize(object obj, Type[] types)
		{
			SoapFormatter formatter = new SoapFormatter();
			using (MemoryStream memory = new MemoryStream())
			{
				//SoapFormatterを利用してオブジェクトをMemoryStreamへ
				formatter.Serialize(memory, obj);
				//ポインタを先頭へ戻して
				memory.Seek(0, System.IO.SeekOrigin.Begin);
				//MemoryStreamから改めてStreamReaderでデータを読み取る。
				using (StreamReader reader = new StreamReader(memory))
				{
					// The formatter leaves the stream at its end, hence the seek back to the
					// start; the reader decodes as UTF-8 unless a byte order mark says otherwise.
					return reader.ReadToEnd();
				}
			}
		}

		//######################################################################
		//デシリアライズ(XML文字列をインスタンスに)　
		//
		public static object Deserialize(string val, Type type)
		{
			// A null or empty string yields null; otherwise the text is encoded as UTF-8 bytes and
			// the formatter rebuilds the graph from them.
			if (val == null || val.Length <= 0)
			{
				return null;
			}
			SoapFormatter formatter = new SoapFormatter();
			using (MemoryStream memory =
					   new MemoryStream(System.Text.Encoding.UTF8.GetBytes(val)))
			{
				memory.Seek(0, System.IO.SeekOrigin.Begin);
				return formatter.Deserialize(memory);
			}
		}

		//以下ユーザインタフェース
		//あらかじめシリアライズしたいオブジェクトの型のクラスを定義して必要な要素を用意します。クラス名はオブジェクトの型、シリアライズしたいオブジェクトが後述される型の場合も必要です。したがって以下のクラスを作成します。
		public static void Serialize( XmlItem item )
		{
			// The serializer is built for the runtime type, so public members of a class derived
			// from XmlItem are written too.
			XmlSerializer xs = new XmlSerializer( item.GetType());
			// 書けなくてもファイルを閉じる
			using( FileStream stream = new FileStream(getFolderPath() + item.FileName, FileMode.Create ))
			{
				xs.Serialize( stream, item );
			}
		}
		public static void Serialize( XmlItem item, string path )
		{
			XmlSerializer xs = new XmlSerializer( item.GetType());
			using( FileStream stream = new FileStream( path, FileMode.Create ))
			{
				xs.Serialize( stream, item );
			}
		}


		public static XmlItem Deserialize( XmlItem item )
		{
			// The passed item only supplies the type and file name; the result is a new instance
			// read from the file, or null if the file is missing.
			if(!XmlTool.XmlFileExists(item.FileName))
			{
				return null;
			}
			XmlSerializer xs = new XmlSerializer( item.GetType());
			using( FileStream stream = new FileStream( getFolderPath() + item.FileName, FileMode.Open ))
			{
				item = (XmlItem)xs.Deserialize( stream );
			}
			return item;
		}

		public static XmlItem Deserialize( XmlItem item, string path )
		{
			if(!File.Exists(path))
			{
				return null;
			}

			XmlSerializer xs = new XmlSerializer( item.GetType());
			using( FileStream stream = new FileStream( path, FileMode.Open ))
			{
				return (XmlItem)xs.Deserialize( stream );
			}
		}

		public static XmlItem Deserialize( Type type, string path )
		{
			if(!File.Exists(path))
			{
				return null;
			}

			XmlSerializer xs = new XmlSerializer( type );
			using( FileStream stream = new FileStream( path, FileMode.Open ))
			{
				// The cast requires type to be XmlItem or derived from it; any other type throws
				// InvalidCastException after reading.
				return (XmlItem)xs.Deserialize( stream );
			}
		}

		private static string getFolderPath()
		{
			Assembly asm = Assembly.GetExecutingAssembly();
			// Location is the loaded file of the executing assembly, this library; the separator
			// is appended so callers just add a file name.
			return Path.GetDirectoryName( asm.Location ) + Path.DirectorySeparatorChar;
		}
		private static bool XmlFileExists( string fileName )
		{
			return File.Exists(getFolderPath() + fileName);
		}
	}
}
