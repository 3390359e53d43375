/*
 * Column styles that show cell text without an editor. The empty Edit override means the base text
 * box never opens, and the second style also sets ReadOnly in its constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// セルをラベルとして表示する列スタイル。編集ボックスは出さない。
	/// </summary>
	public class DataGridLabelColumn : DataGridTextBoxColumn
	{
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
		}
	}

	/// <summary>
	/// 読み取り専用の文字列列スタイル。セルをアクティブ（編集状態）にしない。
	/// </summary>
	public class DataGridNoActiveCellColumn : DataGridLabelColumn
	{
		public DataGridNoActiveCellColumn()
		{
			ReadOnly = true;
		}
	}
}
