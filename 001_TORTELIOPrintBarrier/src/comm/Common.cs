/*
 * Static helpers shared by the UI: localized strings and images from the embedded pbcmainui
 * resources, placeholder filling for messages, a symbol check for input, CSV quoting, a dump of
 * string resources to a CSV file, and a pass-through to a pipe message call. Each lookup builds a
 * new ResourceManager into the shared myManager field before reading from it. The string lookups
 * never return null: a missing key or a failure gives an empty string, and the placeholder
 * overloads then fill it as far as its '%' markers allow.
 */
using System;
using System.Data;
using System.Collections;
using System.Resources;
using System.Reflection;

namespace TORTELIO.PrintBarrier.comm
{
	/// <summary>
	/// 共通ファンクション
	/// </summary>
	public class Common
	{
		/// <summary>「Resources.resx」ファイル</summary>
		private static string	strResourcesFile = @"res\pbcmainui.resources";

		/// <summary>ResourceManagerを指定する</summary>
		private static ResourceManager myManager;

		public Common()
		{
		}
		/// <summary>
		/// 指定したに対応するリソースを取得する
		/// </summary>
		/// <param name="strKey">検索キー</param>
		/// <returns>出力文字列。取得できない場合:空白</returns>
		public static string GetResourceString(string strKey)
		{
			string	strText	= "";

			// Any exception from building the manager or reading the key is swallowed, and an
			// empty string is returned.
			try
			{
				// 指定したキーのリソースを入手する
				myManager = new ResourceManager("TORTELIO.PrintBarrier.res.pbcmainui", Assembly.GetExecutingAssembly());
				strText = myManager.GetString(strKey);
			}
			catch
			{
				strText = "";
			}

			// リソースが取得できない場合
			if(strText == null)
			{
				//警告対策
				strText = "";
			}

			// 処理終了
			return strText;
		}
		/// <summary>
		/// 指定したに対応するリソースを取得する
		/// </summary>
		/// <param name="strKey">検索キー</param>
		/// <returns>出力文字列。取得できない場合:空白</returns>
		public static string GetResourceString(string strKey, string strText)
		{
			// Wraps the single value in a list so that both placeholder overloads go through
			// MakeResourceString.
			ArrayList alText = new ArrayList(); 
			alText.Add(strText);
			return MakeResourceString(GetResourceString(strKey), alText); 
		}

		public static string GetResourceString(string strKey, ArrayList strTextList )
		{
			return MakeResourceString(GetResourceString(strKey), strTextList); 
		}

		/// <summary>
		/// Each list item, in order, replaces the first remaining '%' together with the character
		/// after it, so "%1 of %2" with items 3 and 5 becomes "3 of 5". The loop stops at the first
		/// item for which no '%' is left, so extra items are dropped; markers with no matching item
		/// stay in the text.
		/// </summary>
		private static string MakeResourceString(string strResources, ArrayList strTextList)
		{
			for (int i= 0; i < strTextList.Count; i++)
			{
				int e = strResources.IndexOf("%");
				if (e >= 0)
				{
					strResources = strResources.Remove(e, 2);
					strResources = strResources.Insert(e, strTextList[i].ToString());
				}
				else
				{
					break;
				}

			}


			return strResources;
	
		}

		/// <summary>
		///メッセージリソースを書き出す
		/// </summary>
		/// 
		/// <remarks>
		/// このメソッドは、プログラム段階で使用します。
		/// 本番版には使用しないでください。
		/// リソース文字があるかどうかを調べます。
		/// </remarks>
		public static void PutResourceIntoCsv()
		{
			//ResourceReaderのインスタンスを作成し、
			//Resourceファイルの特定のリソースにアクセスする
			ResourceReader rr = new ResourceReader(strResourcesFile);

			IDictionaryEnumerator enm = rr.GetEnumerator();
			
			//書き込みファイルを開く（存在しなっかたら、作る）
			System.IO.FileStream writeProcFile;
			// Append mode adds lines to any existing file instead of replacing it.
			writeProcFile
				= System.IO.File.Open(@"C:\Resource.csv",
					System.IO.FileMode.Append,
					System.IO.FileAccess.Write,
					System.IO.FileShare.Write);

			// Only entries whose value is a string are written, one key,value line each, encoded
			// in the system default code page.
			while(enm.MoveNext())
			{
				// 変数の型を調べて文制列のとき、変数名と変数値をファイルに書きだす
				if(enm.Value.GetType() == System.Type.GetType("System.String"))
				{
					string	Str = enm.Key.ToString() + "," + enm.Value.ToString() + "\n";
					Byte[]  bStr  = System.Text.Encoding.Default.GetBytes(Str);
					
					//バイト配列をFileStreamに書き込む
					writeProcFile.Write(bStr,0,bStr.Length);
				}
			}

			//クローズ
			writeProcFile.Close();
		}

		/// <summary>
		///記号文字チェック
		/// </summary>
		/// 
		/// <remarks>
		/// 記号文字があるかどうかを調べます。
		/// </remarks>
		public static bool CheckString(string strText)
		{
			//文字配列の建てる

			char[] stressr={'~','`','!','@','#','$','%','^','&','*','-','_','+',
							   '=','|','\\','{','[','}',']',':',';','\"','\'',',',
							   '<','.','>','?','/'};
			// Returns false at the first character found in the symbol list; an empty string
			// returns true.
			for(int j= 0;j < strText.Length;j++)
			{
				//一文字ずつ一致する場合はエラーを返す
				for(int i= 0;i < stressr.Length;i++)
				{
					if(stressr[i] == strText[j]) return false;
				
				}
			}
			return true;
		}

		/// <summary>
		///ＣＳＶエンコード
		/// </summary>
		/// 
		/// <remarks>
		/// フィールドの編集を行います。
		/// </remarks>
		public static string SetCSVField(string strInput)
		{
			string strRtn = "";

			// Wraps the text in double quotes and doubles any inner quotes, so a"b becomes "a""b".
			strRtn = '\"' + strInput.Replace("\"", "\"\"") + '\"';

			return strRtn;
		}

		/// <summary>
		/// 指定したに対応するリソースを取得する
		/// </summary>
		/// <param name="strIcon">検索キー</param>
		/// <returns>リソースのイメージ</returns>
		public static System.Drawing.Image GetResourceIcon(string strIcon)
		{
			// 指定したリソースキーに対応する値を出力
			myManager = new ResourceManager("TORTELIO.PrintBarrier.res.pbcmainui", Assembly.GetExecutingAssembly());
			// GetObject returns null for an unknown key, so the result can be null; a value that
			// is not an image makes the cast throw.
			return (System.Drawing.Image)myManager.GetObject(strIcon);
		}

		/// <summary>
		/// パイプ通信でメッセージを送る
		/// </summary>
		/// <param name="strMes">メッセージ</param>
		public static bool PipeComm(string strMes)
		{
			bool ret;
			ret = WinAPI.PipeComm(strMes);		
			return ret;
		}
	}
}
