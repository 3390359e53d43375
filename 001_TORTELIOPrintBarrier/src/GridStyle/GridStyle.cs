/*
 * Supplies DataGrid column styles that edit cells through a borderless text box laid over the
 * current cell, plus an event-argument type and an IPv4 address value type. Edit copies the cell
 * value into the box and shows it. Typing marks the column as editing, and Commit writes the text
 * back through SetColumnValueAtRow only when something changed; Abort drops the edit. Paint draws
 * the stored value directly, masking it when a password character is set. TextColumnStyle raises
 * DataCheck with the current cell and text whenever its box validates, and its nested box raises
 * its own key events so Return moves to the next cell.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TORTELIO.PrintBarrier.GridStyle
{
	public class GridStyle
	{
		public GridStyle()
		{
		}
	}
	/// <summary>
	/// A DataGridColumnStyle whose single hidden MyTextBox is shared by all rows;
	/// SetDataGridInColumn must add it to the grid before Edit can show it.
	/// </summary>
	public class TextColumnStyle : DataGridColumnStyle
	{
		private MyTextBox textBox;
		/// <summary>
		/// True only between the first TextChanged after Edit and the next Commit or Abort; Commit
		/// skips the write-back while it is false.
		/// </summary>
		private bool isEditing;
		private string strFormat;
		private IFormatProvider formatInfo;
		/// <summary>
		/// When false, Edit keeps the box hidden, so cells in this column can only be painted, not
		/// typed into.
		/// </summary>
		public bool CanEdit;
		private bool isIPAddress;

		public TextColumnStyle()
		{
			CanEdit=true;
			formatInfo=null;
			isEditing=false;
			isIPAddress = false;
			textBox=new MyTextBox();
			textBox.Visible=false;
			textBox.BorderStyle=BorderStyle.None;
			textBox.Validating+=new System.ComponentModel.CancelEventHandler(textBox_Validating);
		}
		public bool IsIPAddress
		{
			get{return isIPAddress;}
			set
			{
				// The box is rebuilt because the digit filter is fixed in the MyTextBox
				// constructor. Settings on the old box (ReadOnly, PassWordChar, Text, its place in
				// the grid) are not copied, so set this first, before the column is added to a
				// grid.
				textBox=new MyTextBox(value);
				textBox.Visible=false;
				textBox.BorderStyle=BorderStyle.None;
				textBox.Validating+=new System.ComponentModel.CancelEventHandler(textBox_Validating);
				isIPAddress = value;
			}
		}



		/// <summary>
		/// Read-only state lives on the shared box, so it applies to every row of the column.
		/// </summary>
		public override bool ReadOnly
		{
			get{return textBox.ReadOnly;}
			set{textBox.ReadOnly=value;}
		}

		public TextBox TextBox
		{
			get{return textBox;}
		}
		public string Format
		{
			get{return strFormat;}
			set{strFormat=value;}
		}
		public IFormatProvider FormatInfo
		{
			get{return formatInfo;}
			set{formatInfo=value;}
		}
		public char PassWordChar
		{
			get{return textBox.PasswordChar;}
			set{textBox.PasswordChar=value;}
		}
		public string Text
		{
			get{return textBox.Text;}
			set{textBox.Text = value;}
		}
		private void textBox_KeyPress (object sender, KeyPressEventArgs e)
		{
			if(e.KeyChar=='\r')
			{
				DataGridTableStyle.DataGrid.Focus();
				e.Handled=true;
			}
			//处理IP编辑。
			else if(isIPAddress)
			{
				string strValid = "0123456789.\b";
				if(strValid.IndexOf(e.KeyChar)<0)
				{
					e.Handled = true;
				}
			}
		}
		private void textBox_TextChanged(Object sender,EventArgs e)
		{
			isEditing=true;
		}
		private void textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DataGridCell dgc = this.DataGridTableStyle.DataGrid.CurrentCell;
			// The grid's current cell gives the row and column reported to DataCheck handlers,
			// together with the text as typed, before Commit stores it.
			CheckEventArgs dgtxte = new CheckEventArgs(dgc.RowNumber, dgc.ColumnNumber, textBox.Text);
			OnDataCheck(dgtxte);
		}
		protected override void Abort(int rowNum)
		{
			isEditing=false;
			// Removing the handler added in Edit keeps later programmatic Text changes from
			// marking the column as edited.
			textBox.TextChanged-=new EventHandler(textBox_TextChanged);
			Invalidate();
		}
		protected override bool Commit(System.Windows.Forms.CurrencyManager dataSource,int rowNum)
		{
			// Empty bounds take the box off the cell before the value is written.
			textBox.Bounds=Rectangle.Empty;
			textBox.TextChanged-=new EventHandler(textBox_TextChanged);
			// Nothing typed since Edit means nothing to store, and the commit still counts as
			// successful.
			if(!isEditing)
				return true;
			isEditing=false;
			try
			{
				string strValue = textBox.Text;
				SetColumnValueAtRow(dataSource,rowNum,strValue);
			}
			catch
			{
				// A failed write, such as text the bound column cannot convert, drops the edit and
				// reports failure to the grid.
				Abort(rowNum);
				return false;
			}
			Invalidate();
			return true;
		}
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			// Six pixels over the box height leave room for the 2-pixel top and bottom insets used
			// by Edit and Paint.
			return textBox.PreferredHeight+6;
		}
		protected override Size GetPreferredSize(Graphics g,object value)
		{
			return new Size(100,textBox.PreferredHeight+6);
		}
		protected override int GetMinimumHeight()
		{
			return textBox.PreferredHeight+6;
		}
		protected override void Edit(System.Windows.Forms.CurrencyManager source,int rowNum,
			Rectangle bounds,bool readOnly,string instantText,bool cellIsVisible)
		{
			DataGrid dataGrid=DataGridTableStyle.DataGrid;
			if(!CanEdit)
			{
				textBox.Visible=false;
				return;
			}
			// The cell value is copied into the box before TextChanged is hooked, so loading it
			// does not count as an edit.
			string text=GetColumnValueAtRow(source,rowNum).ToString();
			textBox.Text=text;
			if(cellIsVisible)
			{
				// The box sits inside the cell: a 100x20 cell at (10,40) gives a 94x16 box at
				// (13,42).
				textBox.Bounds=new Rectangle(bounds.X+3,bounds.Y+2,
					bounds.Width-6,bounds.Height-4);
				textBox.Visible=true;
                textBox.TextChanged+=new EventHandler(textBox_TextChanged);
				textBox.Focus();
				// Puts the caret after the last character with nothing selected.
				textBox.Select(textBox.Text.Length,0);
			}
			else
				textBox.Visible=false;
			if(textBox.Visible)
			{
				DataGridTableStyle.DataGrid.Invalidate(bounds);
			}            
		
		}
		protected override void Paint(Graphics g,Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,int rowNum)
		{
			// Both short overloads paint on a transparent background with black text.
			Paint(g,bounds,source,rowNum,
				(Brush)Brushes.Transparent,(Brush)Brushes.Black,false);
		}
		protected override void Paint(Graphics g,Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,int rowNum,bool alignToRight)
		{
			Paint(g,bounds,source,rowNum,
				(Brush)Brushes.Transparent,(Brush)Brushes.Black,alignToRight);
		}
		protected override void Paint(Graphics g,Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,int rowNum,Brush backBrush,Brush foreBrush,
			bool alignToRight)
		{
			Rectangle rectDest = bounds;
			g.FillRectangle(backBrush,rectDest);
			// Text is inset 1 pixel left and 2 top and shrunk by 2 and 4, so a 100x20 cell draws
			// into 98x16 at offset (1,2).
			rectDest.X+=1;
			rectDest.Y+=2;
			rectDest.Height-=4;
			rectDest.Width-=2;
			string strValue = GetColumnValueAtRow(source,rowNum).ToString();
			strValue = FormatShowText(strValue);
			g.DrawString(strValue,DataGridTableStyle.DataGrid.Font,foreBrush,rectDest);			
		}
		private string FormatShowText(string strShow)
		{
			string strResult = strShow;
			// A set password character hides the content but keeps its length: "abc" with '*'
			// paints as "***".
			if(textBox.PasswordChar != '\0')
			{
				strResult = "";
				strResult = strResult.PadLeft(strShow.Length,textBox.PasswordChar);
			}
			return strResult;
		}
		protected override void SetDataGridInColumn(DataGrid grid)
		{
			base.SetDataGridInColumn(grid);
			// The box is moved from any previous grid to the new one, and its Gird reference is
			// updated so Return can move the current cell.
			if(textBox.Parent!=null)
				textBox.Parent.Controls.Remove(textBox);
			if(grid!=null)
			{
				grid.Controls.Add(textBox);
				textBox.Gird = grid;
			}
		}
		public event CheckEventHandler DataCheck;	   //添加事件
		
		protected virtual void OnDataCheck(CheckEventArgs e)
		{
			if (DataCheck != null)
			{
				DataCheck(this,e);
			}		
		}
		/// <summary>
		/// TextBox that raises its own key events from WndProc and, when built with true, accepts
		/// only digits, dots and backspace.
		/// </summary>
		private class MyTextBox : TextBox
		{
			private bool isIP;
			private DataGrid grid;

			public MyTextBox()
			{
				isIP = false;
			}
			public MyTextBox(bool bIP)
			{
				isIP = bIP;
			}
            public DataGrid Gird
			{
				get{return grid;}
				set{grid = value;}
			}
			protected override void WndProc(ref System.Windows.Forms.Message m)
			{
				bool processed = false;
				switch(m.Msg)
				{
					case 0x100:					
						// WParam is read as a Keys value for 0x100 and as a char for 0x102. A
						// handler that sets Handled stops the message reaching base.WndProc, while
						// 0x101 and all other messages go straight to it.
						KeyEventArgs kevent = new KeyEventArgs((Keys)m.WParam.ToInt32());
						OnKeyDown( kevent );
						processed = kevent.Handled;
						break;
					case 0x101:
						break;
					case 0x102:
						KeyPressEventArgs kpevent = new KeyPressEventArgs((char)m.WParam.ToInt32());
						OnKeyPress( kpevent );
						processed = kpevent.Handled;
						break;
				}
				if(!processed)
					base.WndProc(ref m);
			}
			protected override bool ProcessKeyMessage(ref Message m)
			{
				// Returning false keeps the base class from raising key events a second time for
				// messages passed on from WndProc.
				return false;
			}
			//屏蔽KeyUp事件
			protected override void OnKeyUp(KeyEventArgs e)
			{
			}
			//事件处理
			protected override void OnKeyDown(KeyEventArgs e)
			{
				if(e.KeyCode == Keys.Return)
				{
					try
					{
						// Return on the last column of the first table style jumps to column 0 of
						// the next row, otherwise one column right. An exception from the move,
						// for example with no grid set, leaves the current cell as it was.
						if(grid.CurrentCell.ColumnNumber== 
							grid.TableStyles[0].GridColumnStyles.Count-1)
						{
							grid.CurrentCell = new DataGridCell(grid.CurrentCell.RowNumber+1,0);
						}
						else
							grid.CurrentCell = new DataGridCell(grid.CurrentCell.RowNumber,
								grid.CurrentCell.ColumnNumber+1);
					}
					catch
					{}
				}

			}
			protected override void OnKeyPress(KeyPressEventArgs e)
			{
				// Length is counted in bytes of the system default encoding, so a character that
				// encodes to two bytes uses two of MaxLength. At the limit, every key but
				// backspace is refused unless text is selected to be replaced.
				byte[] arBytes = System.Text.Encoding.Default.GetBytes(this.Text);
				if( arBytes.Length >= this.MaxLength && e.KeyChar != '\b'
					&&this.SelectionLength <= 0 ) 
				{
					e.Handled = true;
				}
				if(isIP)
				{
					string strValid = "0123456789.\b";
					if(strValid.IndexOf(e.KeyChar)<0)
					{
						e.Handled = true;
					}
				}
			}
			/// <summary>
			/// Wheel input is swallowed while the box has focus.
			/// </summary>
			protected override void OnMouseWheel(MouseEventArgs e)
			{}
		}
	}
	/// <summary>
	/// A DataGridTextBoxColumn with its own plain TextBox and the same Edit, Commit and Paint cycle
	/// as TextColumnStyle. The key filter is wired in the constructor and is switched at any time
	/// by the public isIPAddress field.
	/// </summary>
	public class IPTextColumnStyle : DataGridTextBoxColumn
	{
		private TextBox textBox;
		private bool isEditing;
		public bool CanEdit;

		public bool isIPAddress;
		public IPTextColumnStyle()
		{
			CanEdit=true;
			isEditing=false;
			isIPAddress = false;
			textBox=new TextBox();
			textBox.Visible=false;
			textBox.BorderStyle=BorderStyle.None;
			textBox.KeyPress+=new KeyPressEventHandler(textBox_KeyPress);
			textBox.Validating+=new System.ComponentModel.CancelEventHandler(textBox_Validating);
		}

		public string Text
		{
			get{return textBox.Text;}
			set{textBox.Text = value;}
		}
		public override bool ReadOnly
		{
			get{return textBox.ReadOnly;}
			set{textBox.ReadOnly=value;}
		}

		public override TextBox TextBox
		{
			get{return textBox;}
		}
		private void textBox_KeyPress (object sender, KeyPressEventArgs e)
		{
			//处理IP编辑。
			if(isIPAddress)
			{
				// Only digits, '.' and backspace pass; Handled suppresses any other character.
				string strValid = "0123456789.\b";
				if(strValid.IndexOf(e.KeyChar)<0)
				{
					e.Handled = true;
				}
			}
		}
		protected override void Abort(int rowNum)
		{
			isEditing=false;
			textBox.TextChanged-=new EventHandler(textBox_TextChanged);
			Invalidate();
		}
		protected override bool Commit(System.Windows.Forms.CurrencyManager dataSource,int rowNum)
		{
			textBox.Bounds=Rectangle.Empty;
			textBox.TextChanged-=new EventHandler(textBox_TextChanged);
			if(!isEditing)
				return true;
			isEditing=false;
			try
			{
				string strValue = textBox.Text;
				SetColumnValueAtRow(dataSource,rowNum,strValue);
			}
			catch
			{		
				Abort(rowNum);
				return false;
			}
			Invalidate();
			return true;
		}
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return textBox.PreferredHeight+6;
		}
		protected override Size GetPreferredSize(Graphics g,object value)
		{
			return new Size(100,textBox.PreferredHeight+6);
		}
		protected override int GetMinimumHeight()
		{
			return textBox.PreferredHeight+6;
		}
		protected override void Edit(System.Windows.Forms.CurrencyManager source,int rowNum,
			Rectangle bounds,bool readOnly,string instantText,bool cellIsVisible)
		{
			DataGrid dataGrid=this.DataGridTableStyle.DataGrid;
			if(!CanEdit)
			{
				textBox.Visible=false;
				return;
			}
			// As in TextColumnStyle, TextChanged is hooked only after the value is loaded, so
			// isEditing tracks user changes.
			string text=this.GetColumnValueAtRow(source,rowNum).ToString();
			textBox.Text=text;
			if(cellIsVisible)
			{
				textBox.Bounds=new Rectangle(bounds.X+3,bounds.Y+2,
					bounds.Width-6,bounds.Height-4);
				textBox.Visible=true;
				textBox.TextChanged+=new EventHandler(textBox_TextChanged);
				textBox.Focus();
				textBox.Select(textBox.Text.Length,0);
			}
			else
				textBox.Visible=false;
			if(textBox.Visible)
			{
				this.DataGridTableStyle.DataGrid.Invalidate(bounds);
			}            
		
		}
		protected override void Paint(Graphics g,Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,int rowNum)
		{
			Paint(g,bounds,source,rowNum,
				(Brush)Brushes.Transparent,(Brush)Brushes.Black,false);
		}
		protected override void Paint(Graphics g,Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,int rowNum,bool alignToRight)
		{
			Paint(g,bounds,source,rowNum,
				(Brush)Brushes.Transparent,(Brush)Brushes.Black,alignToRight);
		}
		protected override void Paint(Graphics g,Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,int rowNum,Brush backBrush,Brush foreBrush,
			bool alignToRight)
		{
			Rectangle rectDest = bounds;
			g.FillRectangle(backBrush,rectDest);
			rectDest.X+=1;
			rectDest.Y+=2;
			rectDest.Height-=4;
			rectDest.Width-=2;
			string strValue = this.GetColumnValueAtRow(source,rowNum).ToString();
			strValue = FormatShowText(strValue);
			g.DrawString(strValue,this.DataGridTableStyle.DataGrid.Font,foreBrush,rectDest);			
		}
		private string FormatShowText(string strShow)
		{
			string strResult = strShow;
			if(textBox.PasswordChar != '\0')
			{
				strResult = "";
				strResult = strResult.PadLeft(strShow.Length,textBox.PasswordChar);
			}
			return strResult;
		}
		protected override void SetDataGridInColumn(DataGrid grid)
		{
			base.SetDataGridInColumn(grid);
			if(textBox.Parent!=null)
				textBox.Parent.Controls.Remove(textBox);
			if(grid!=null)
			{
				grid.Controls.Add(textBox);
			}
		}
		public event CheckEventHandler DataCheck;	   //添加事件
		
		protected virtual void OnDataCheck(CheckEventArgs e)
		{
			if (DataCheck != null)
			{
				DataCheck(this,e);
			}		
		}
		private void textBox_TextChanged(Object sender,EventArgs e)
		{
			isEditing=true;
		}
		private void textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}
	}
/// <summary>
/// Carries the cell position and text for DataCheck; the parameterless form reports row 0, column 0
/// and empty text.
/// </summary>
public class CheckEventArgs : EventArgs
	{
		// 定义参数属性.
		public readonly int Row = 0 ;
		public readonly int Column = 0 ;
		public readonly string Text = "" ;

		//  构造函数
		public CheckEventArgs()
		{
		}
		public CheckEventArgs(int nRow, int nColumn, string strText)
		{
			Row = nRow ;
			Column = nColumn ;
			Text = strText;
		}
	}
	/// <summary>
	/// IP 地址操作类。
	/// </summary>
	public class IP
	{
		/// <summary>
		/// Kept as the address when the constructor argument fails Check.
		/// </summary>
		private string m_strIP = "0.0.0.0";
		//构造函数
		public IP(string strIP)
		{
			if(Check(strIP))
			{
				m_strIP = strIP;
			}
		}
		public override bool Equals(object obj)
		{
			if(this == (IP)obj)
				return true;
			else
				return false;
		}
		
		public static bool operator == (IP ip1, IP ip2)
		{
			bool bResult = true;
			for(int i = 0; i<4;i++)
			{
				if(ip1[i] != ip2[i])
				{
					bResult = false;
					break;
				}
			}
			return bResult;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public static bool operator !=(IP ip1, IP ip2)
		{
			// Same comparison as ==, with the result inverted.
			bool bResult = true;
			for(int i = 0; i<4;i++)
			{
				if(ip1[i] != ip2[i])
				{
					bResult = false;
					break;
				}
			}
			return !bResult;
		}
		private int this[int index]
		{
			get
			{
				// Indexes outside 0 to 3 give -1; others split the stored string on each call and
				// parse that octet.
				if((index >3) || (index <0))
				{return -1;}
				else
				{
					string[] strTemp = m_strIP.Split(new Char[] {'.'});
					return int.Parse(strTemp[index]);
				}
			}
		}
		private bool Check(string strAddr)
		{
			string pattern = @"^(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])\." 
				+ @"(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])\." 
				+ @"(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])\." 
				+ @"(\d{1,2}|[01]?\d\d|2[0-4]\d|25[0-5])$";
			System.Text.RegularExpressions.Regex regex=new 
				System.Text.RegularExpressions.Regex(pattern);
			if (regex.IsMatch(strAddr))
			{
				return true;			
			}
			else
			{
				return false;
			}
		}
		public override string ToString()
		{
			return "";
		}

	}
}
