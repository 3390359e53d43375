/*
 * Pairs a combo box's display text with its value. Both are set once by the constructor and only
 * read afterwards.
 */
namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// ComboBoxの選択肢（表示文字列と値）
	/// </summary>
	public class ListItem
	{
		private string strDisplay;
		private string strValue;

		public ListItem(string display, string value)
		{
			strDisplay = display;
			strValue = value;
		}

		public string DisplayMember
		{
			get { return strDisplay; }
		}

		public string ValueMember
		{
			get { return strValue; }
		}
	}
}
