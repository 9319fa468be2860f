/*
 * Keeps named values in a Hashtable and saves them to XML or loads them from it, with each value
 * DES-encrypted under a fixed key and written as Base64. Subclasses register keys with default
 * values through setKey; these entries act as the schema, since load reads only keys already
 * present and picks the parser from each current value's type. Nested Hashtables map to their own
 * XML section, and loading replaces _keyColection with a freshly built table.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MyLibrary.XmlTools;
using Ayuda.Common;

namespace Ayuda.Items
{
	/// <summary>
	/// BaseItem の概要の説明です。
	/// </summary>
	public class BaseItem
	{
		private Hashtable _keyColection;
		/// <summary>
		/// Exposes the live table; load swaps in a new Hashtable, so a reference taken earlier does
		/// not see the loaded values.
		/// </summary>
		public Hashtable KeyColection
		{
			get { return _keyColection; }
			set { _keyColection = value; }
		}

		protected BaseItem()
		{
			_keyColection = new Hashtable();
		}
		
		protected void setKey(object key,object data){
			setKey(_keyColection,key,data);
		}
		/// <summary>
		/// Overwrites an existing entry or adds a new one, so a key holds only its latest value.
		/// </summary>
		protected void setKey(Hashtable table,object key,object data){
			if(table.ContainsKey(key)){
				table[key] = data;
			}else{
				table.Add(key,data);
			}
		}
		protected object getKey(object key){
			return getKey(_keyColection,key);
		}	
		protected object getKey(Hashtable table,object key){
			if(table.ContainsKey(key)){
				return table[key];
			}
			return null;
		}

		/// <summary>Xml化した文字列</summary>
		public string saveXml(){
			XmlUtility xml = new XmlUtility("saveString");
			save(xml,_keyColection,"root");
			return xml.ToString();
		}

		/// <summary>内容をファイルに保存する。</summary>
		public void save(string path){
			XmlUtility xml = new XmlUtility(path);
			save(xml,_keyColection,"root");
			xml.close();
		}

		/// <summary>内容をXmlに保存する。</summary>
		private void save(XmlUtility xml,Hashtable table,string section){
			// Keys are cast to string to name the XML entries, so every key must be a string.
			foreach(object key in table.Keys){
				object tableData = table[key];
				string writeValue = null;

				if(tableData is string){
					writeValue = (string)tableData;
				}else if(tableData is int){
					writeValue = tableData.ToString();
				}else if(tableData is ArrayList){
					ArrayList tmpC = (ArrayList)tableData;
					// The runtime type of each element is passed to the serializer; every element
					// must be non-null here.
					Type[] types = new Type[tmpC.Count];
					for(int i=0;i<tmpC.Count;i++){
						types[i] = tmpC[i].GetType();
					}
					writeValue = XmlTool.Serialize(tableData,types);
				}else if(tableData is DataSet){
					DataSet tmpDs = (DataSet)tableData;
					using(StringWriter sw = new StringWriter()){
						// WriteSchema stores the table structure with the data, so ReadXml in load
						// can rebuild the columns.
						tmpDs.WriteXml(sw,XmlWriteMode.WriteSchema);
						writeValue = sw.ToString();
					}
				}else if(tableData is Hashtable){
					// A nested table's entries go to a section named by its key alone, each
					// encrypted on its own, and nothing is written for the key itself.
					save(xml,(Hashtable)tableData,(string)key);
					continue;
				}else{
					writeValue = XmlTool.Serialize(tableData);
				}

				// 暗号化してから保存する
				xml.setConfig(section, (string)key,EncryptString(writeValue,"BaseItem"));
			}
		}

		/// <summary>Xml化した文字列から取得するXmlから取得する。</summary>
		public void loadXml(string val){
			if(val != null && val.Length > 0){
				XmlUtility xml = new XmlUtility();
				xml.readXml(val);
				load(xml,ref _keyColection,"root");
			}
		}
		
		/// <summary>ファイルから取得する。</summary>
		public void load(string path){
			if(path != null && path.Length > 0){
				XmlUtility xml = new XmlUtility(path);
				load(xml,ref _keyColection,"root");
				xml.close();
			}
		}

		/// <summary>ファイルから取得する。</summary>
		private void load(XmlUtility xml,ref Hashtable table,string section){
			// Only keys already in table are read; entries in the XML with no matching key are
			// ignored.
			Hashtable setVal = new Hashtable();

			foreach(object key in table.Keys){
				object tableData = table[key];
				//	復号化する
				string decryptData =DecryptString(xml.getConfig(section,(string)key),"BaseItem");
				
				// DecryptString gives an empty string when the entry is missing or cannot be
				// decrypted, so a string entry then becomes empty, while an int keeps its current
				// value.
				if(tableData is string){
					setKey(setVal,key,decryptData);
				}else if(tableData is int){
					// 値がない(読めない)ときは今の値のままにする
					setKey(setVal,key,(decryptData.Length > 0) ? int.Parse(decryptData) : tableData);
				}else if(tableData is ArrayList){
					setKey(setVal,key,XmlTool.Deserialize(decryptData,typeof(ArrayList)));
				}else if(tableData is DataSet){
					DataSet tmpDs = new DataSet();
					using(StringReader sr = new StringReader(decryptData)){
						tmpDs.ReadXml(sr);
						setKey(setVal,key,tmpDs);
					}
				}else if(tableData is Hashtable){
					// The recursive call replaces tmpTable through ref with its freshly built
					// table, which is what gets stored.
					Hashtable tmpTable = (Hashtable)tableData;
					load(xml,ref tmpTable,(string)key);
					setKey(setVal,key,tmpTable);
				}else{
					// Other values are read back as the runtime type of the current value, so
					// entries must not hold null.
					setKey(setVal,key,XmlTool.Deserialize(decryptData,tableData.GetType()));
				}
			}
			// Replaces the caller's reference, which for the top-level call is _keyColection
			// itself.
			table = setVal;
		}

		/// <summary>
		/// 文字列を暗号化する
		/// </summary>
		/// <param name="str"></param>
		/// <returns>暗号化された文字列</returns>
		public static string EncryptString(string str ,string key)
		{
			// Unicode文字列をbyte配列に変換する
			Byte[] bytesIn = System.Text.Encoding.UTF8.GetBytes(str);
			
			// DESCryptoServiceProviderオブジェクトの作成
			DESCryptoServiceProvider des = new DESCryptoServiceProvider();

			// パスワードを適切な長さのbyte配列に変える
			Byte[] bytesKey= System.Text.Encoding.UTF8.GetBytes(key);

			//bytesKeyの長さを調べて、長い時は切り捨て、短い時は
			//間にnull文字(0x00)を挿入して長さを合わせる
			des.Key = ResizeBytesArray(bytesKey, des.Key.Length);
			// Key and IV come from the same bytes; DES uses 8-byte keys and IVs, and "BaseItem" is
			// 8 UTF-8 bytes, so both are those bytes unchanged.
			des.IV = ResizeBytesArray(bytesKey, des.IV.Length);

			// メモリストリームに出力
			System.IO.MemoryStream ms = new System.IO.MemoryStream();
			
			// 暗号変換オブジェクト
			ICryptoTransform transform = des.CreateEncryptor();

			CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write);
			
			//暗号化されたデータを書き出す
			cs.Write(bytesIn, 0, bytesIn.Length);
			// FlushFinalBlock pads and writes the last block; without it ToArray would miss the
			// final bytes.
			cs.FlushFinalBlock();
	
			//暗号化されたデータの取得
			Byte[] bytesOut = ms.ToArray();

			//閉じる
			cs.Close();
			ms.Close();

			// バイナリデータを文字列に変換して返す
			return System.Convert.ToBase64String(bytesOut);
		}

		/// <summary>
		/// 暗号化された文字列を復号化する
		/// </summary>
		/// <param name="str"></param>
		/// <returns>復号化された文字列</returns>
		public static string DecryptString(string str, string key)
		{
			// Null or empty input, as from a missing XML entry, gives an empty string without
			// decrypting.
			if (str == null || str.Length <= 0)
			{
				return "";
			}

			try
			{
				DESCryptoServiceProvider des = new DESCryptoServiceProvider();

				Byte[] bytesKey = System.Text.Encoding.UTF8.GetBytes(key);

				des.Key = ResizeBytesArray(bytesKey, des.Key.Length);
				des.IV = ResizeBytesArray(bytesKey, des.IV.Length);
			

				// Invalid Base64, or a padding error from a wrong key, throws here or while
				// reading, and the catch below turns it into an empty string.
				Byte[] bytesIn = System.Convert.FromBase64String(str);
				System.IO.MemoryStream ms = new System.IO.MemoryStream(bytesIn);
				ICryptoTransform transform = des.CreateDecryptor();

				CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Read);
				System.IO.StreamReader sr = new System.IO.StreamReader(cs,System.Text.Encoding.UTF8);
				string result = sr.ReadToEnd();

				sr.Close();
				cs.Close();
				ms.Close();
				return result;
			}
			catch (Exception)
			{
				// うまく読み込めない場合は問答無用で空白を返す
				return "";

			}
		}


		/// <summary>
		/// bytes配列のサイズを変更して返す関数
		/// 元の配列のサイズが大きい時：末尾を切り捨てて返す
		/// 元の配列のサイズが小さい時：下位部分に0x00で
		///		埋めて大きくして返す
		/// </summary>
		/// <param name="bytes">元の配列</param>
		/// <param name="newSize">サイズ変更後の配列</param>
		/// <returns>サイズ変更後の配列</returns>
		private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
		{
			// 新しいサイズのByte配列を作成する
			byte[] newBytes = new byte[newSize];

			// E.g. a 5-byte key for an 8-byte array is copied into positions 0 to 4, leaving 5 to
			// 7 as zero.
			if (bytes.Length <= newSize)
			{
				// もとのサイズが新サイズよりも小さい時
				// 下位部分に0x00で埋める
				for (int i = 0; i < bytes.Length; i++)
				{
					newBytes[i] = bytes[i];
				}
			}
			else
			{
				// 元のサイズのほうが大きい時
				// ハッシュアルゴリズムを適用するとよいが
				// やや簡易的に、新しい配列のサイズで割った
				// 余り分で XORをして圧縮などをする
				int j = 0;
				// Longer input is folded by XOR in a cycle: 10 bytes into 8 give newBytes[0] =
				// b0^b8 and newBytes[1] = b1^b9, with positions 2 to 7 holding b2 to b7.
				for (int i = 0; i < bytes.Length; i++)
				{
					newBytes[j] ^= bytes[i];				// ビットごとの XORを計算
					if(++j >= newBytes.Length){
						j = 0;
					}
				}
			}
			return newBytes;
		}
	}
}
