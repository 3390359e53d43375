/*
 * Declares a check-event handler signature and SortStyle, which holds a column's sort switch, its
 * direction, its index and an X/Y pair.
 */
using System;
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier.GridStyle
{
	//delegate定義
	public delegate void CheckEventHandler(Object sender, CheckEventArgs e);

	public struct SortStyle
	{
		public bool CanSort;		//列是否需要排序
		public bool AscOrDesc;		//true：Asc排序	false：Desc排序
		public int Column;			//要排序的列
		public int X;
		public int Y;
    }
}
