/*
 * Edits the background text stamp printed on pages, and stores it in the T_Stamp table as named
 * presets. A caller passes in a STAMP_INFO, and the form loads it into the controls through index
 * 0 of the preset list. Presets from the database follow from index 2 on, after a header entry and
 * a "none" entry. The text, angle, position and transparency live in the controls, while font and
 * color live in private fields that the font and color dialogs update. OK copies everything back
 * into the public stStampInfo for the caller to read. Save, overwrite and delete build SQL from
 * the same controls and fields and run it through CAccessDB, after which the preset list is kept
 * in step.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// 制限設定の背景配置用フォーム
	/// </summary>
	public class FrmLimitSetStamp : System.Windows.Forms.Form
	{
        #region 変数定義
        /// <summary>
        /// Transparency shown when the "none" entry (index 1) is chosen.
        /// </summary>
        private const int DEFAULT_TRANSPARENCY = 70;
        /// <summary>
        /// Kept as text because it is looked up by item text in cmbAngel, not by index.
        /// </summary>
        private const string DEFAULT_ANGEL = "30";

		#region 構造体

		/// <summary>
		/// Carries one stamp setting between the caller and this form. It is read into the controls
		/// when index 0 is selected, and rewritten from them by btnOK_Click.
		/// </summary>
		public struct STAMP_INFO
		{
			//文字情報
			public string		strChar;		//文字列
			/// <summary>
			/// Degrees, expected as a multiple of 15 so that nAngle / 15 gives the cmbAngel index,
			/// for example 45 / 15 = 3, the "45" item.
			/// </summary>
			public int			nAngle;			//文字角度
			public int			nLatent_Pos;	//文字位置   0:中央 1:繰返し
			/// <summary>
			/// Copied straight into nudTransparency, whose range is 0 to 100 by default.
			/// </summary>
			public int			nTransparency;	//透明度
			public int			nColorR;		//カラー
			public int			nColorG;		//カラー
			public int			nColorB;		//カラー
			/// <summary>
			/// The font fields mirror the form's fontName, fontSize, fontStyle and fontCharSet
			/// fields. nFontStyle uses the FONTSTYLE_* codes 0 to 3.
			/// </summary>
			public string		strFontName;	//フォント名称
			public int			nFontSize;		//フォントサイズ
			public int			nFontStyle;		//フォントスタイル
			public int			nFontCharSet;	//フォント文字セット

			/// <summary>
			/// Resets every field to fixed defaults. The 30 here is the angle and also the
			/// transparency, so these values differ from the form's own defaults of 70 transparency
			/// and gray 207.
			/// </summary>
			public static void	Init( ref STAMP_INFO ci )
			{
				ci.strChar			= "";
				ci.nAngle			= 30;
				ci.nLatent_Pos		= 0;
				ci.nTransparency	= 30;
				ci.nColorR			= 0;
				ci.nColorG			= 0;
				ci.nColorB			= 0;
				ci.strFontName		= "ＭＳ Ｐゴシック";
				ci.nFontStyle 		= 0;
				ci.nFontSize  		= 12;
				ci.nFontCharSet		= 128;
			}
		}
		#endregion
		#region private
		/// <summary>
		/// Indices into cmbPosition, whose designer items are centre first and repeat second.
		/// nLatent_Pos and the Stamp_Position column use the same 0 and 1.
		/// </summary>
		private const int INDEX_REPEAT	= 1;
		private const int INDEX_CENTER	= 0;
		/// <summary>
		/// Byte limit that InsertChar enforces on the stamp text, measured with GetLengthByByte.
		/// </summary>
		private const int MAX_LENGTH	= 255;
		/// <summary>
		/// Style codes stored in the database and in STAMP_INFO. GetFont turns them into FontStyle
		/// flags, and SetFont turns flags back into codes.
		/// </summary>
		private const int FONTSTYLE_REGULAR = 0;
		private const int FONTSTYLE_ITALIC = 1;
		private const int FONTSTYLE_BOLD = 2;
		private const int FONTSTYLE_BOLDITALIC = 3;
		private const int DEFAULT_FONTCHARSET = 128;
		/// <summary>
		/// Used both to bound the font dialog and, in GetFont, to reset any stored size outside
		/// MIN_FONT_SIZE to MAX_FONT_SIZE back to DEFAULT_FONTSIZE.
		/// </summary>
		private const int DEFAULT_FONTSIZE = 48;
		private const int MAX_FONT_SIZE = 144;
		private const int MIN_FONT_SIZE = 4;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnPrinter;
		private System.Windows.Forms.Button btnMac;
		private System.Windows.Forms.Button btnIP;
		private System.Windows.Forms.Button btnComputerName;
		private System.Windows.Forms.Button btnGroup;
		private System.Windows.Forms.Button btnPosition;
		private System.Windows.Forms.Button btnCompany;
		private System.Windows.Forms.Button btnUser;
		private System.Windows.Forms.Button btnAccount;
		private System.Windows.Forms.Button btnTime;
		private System.Windows.Forms.Button btnDate;
		private System.Windows.Forms.Button btnFileName;
		private System.Windows.Forms.Button btnTotalPage;
		private System.Windows.Forms.Button btnPage;
		private System.Windows.Forms.Button btnFont;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnDelete;
		/// <summary>
		/// The preset list. Index 0 means the caller's setting, index 1 means none, and later
		/// entries are Stamp_Name rows.
		/// </summary>
		private System.Windows.Forms.ComboBox cmbName;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Button btnColor;
		private System.Windows.Forms.Label lblPosition;
		private System.Windows.Forms.Label lblAngel;
		private System.Windows.Forms.TextBox txtChar;
		private System.Windows.Forms.Label lblTransparency;
		private System.Windows.Forms.ComboBox cmbAngel;
		private System.Windows.Forms.ComboBox cmbPosition;
		/// <summary>
		/// Linked to nudTransparency through the bChangeNud and bChangeHsb guards. Its scale runs 0
		/// to 91 against the up-down's 0 to 100.
		/// </summary>
		private System.Windows.Forms.HScrollBar hsbTransparency;
		/// <summary>
		/// The edit box inside nudTransparency, hooked up in the constructor so typed digits are
		/// filtered and pushed to the up-down at once.
		/// </summary>
		private System.Windows.Forms.TextBox txtTran = null;
		private System.Windows.Forms.NumericUpDown nudTransparency;
		private System.Windows.Forms.Label lblChar;
		/// <summary>ツールチップ</summary>
		private System.Windows.Forms.ToolTip tipGroup;
		private System.Windows.Forms.ToolTip tipDelete;
		private System.Windows.Forms.ToolTip tipTime;
		private System.Windows.Forms.ToolTip tipMac;
		private System.Windows.Forms.ToolTip tipDocument;
		private System.Windows.Forms.ToolTip tipSave;
		private System.Windows.Forms.ToolTip tipAccount;
		private System.Windows.Forms.ToolTip tipCompany;
		private System.Windows.Forms.ToolTip tipComputer;
		private System.Windows.Forms.ToolTip tipIP;
		private System.Windows.Forms.ToolTip tipPosition;
		private System.Windows.Forms.ToolTip tipPrinter;
		private System.Windows.Forms.ToolTip tipUser;
		private System.Windows.Forms.ToolTip tipDate;
		private System.Windows.Forms.ToolTip tipPage;
		private System.Windows.Forms.ToolTip tipTotalPage;
		private System.Windows.Forms.ToolTip tipFont;
		private System.Windows.Forms.ToolTip tipColor;
		/// <summary>グループ</summary>
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>必要なデザイナ変数です。</summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// 入る背景用テーブル名
		/// </summary>
		private string strTableNA = "T_Stamp";
		//フォント情報
		private string fontName		= "ＭＳ Ｐゴシック";
		/// <summary>
		/// Current font of the stamp. GetFont and the pick handlers read and normalise these fields
		/// in place, and the SQL builders write them as they stand.
		/// </summary>
		private int fontStyle		= FONTSTYLE_REGULAR;
		private int fontCharSet		= DEFAULT_FONTCHARSET;
		private int fontSize		= DEFAULT_FONTSIZE;

		//文字色
		private int nColorR = 207, nColorG = 207, nColorB = 207;
		
		//フォント情報ダイアログ
		private DlgFont dlgFont = new DlgFont();
		//カラー情報ダイアログ
		private System.Windows.Forms.ColorDialog dlgColor = new System.Windows.Forms.ColorDialog();

		//背景情報
		public STAMP_INFO stStampInfo;

		//カラーダイアログで使われる

		private int[] nCustomColors;

		/// <summary>
		/// Static so the name dialog and this form share it. GetNewName trims it after the dialog
		/// returns OK, and btnSave_Click validates it.
		/// </summary>
		public static string m_strNewName = null;
		
		/// <summary>
		/// Static reference to the open instance, handed to FrmPageTraceName as its owner in
		/// GetNewName.
		/// </summary>
		public static Form frmThis = null;

		//スクロールバーで使われる
		private bool bChangeNud = false;
		/// <summary>
		/// Re-entry guards. Each ValueChanged handler sets its own flag while it updates the other
		/// control, and returns at once when the other flag is set, so the two controls don't keep
		/// setting each other.
		/// </summary>
		private bool bChangeHsb = false;

		#endregion
		#endregion

		/// <summary>
		/// Constractor
		/// </summary>
		/// <param name="nGroupID">グループID</param>
		/// <param name="strAccount">アカウント</param>
		/// <param name="ci">制限設定情報</param>
		public FrmLimitSetStamp( int nGroupID, string strAccount, STAMP_INFO ci )
		{
			// Designer controls must exist before anything below touches them.
			InitializeComponent();

			// Must be set before the list is filled and index 0 is selected, because that
			// selection fires cmbName_SelectedIndexChanged, which copies stStampInfo into the
			// controls.
			stStampInfo = ci;
			frmThis = this;

			//テキストボックスに入力制限を付ける
			txtTran = (TextBox)nudTransparency.Controls[1];
			// Takes the up-down's inner text box from its child controls (index 1), so the form
			// can react to each keystroke rather than only when the value is committed.
			txtTran.TextChanged	+= new System.EventHandler( txtTran_TextChanged );
			txtTran.KeyPress	+= new System.Windows.Forms.KeyPressEventHandler( txtTran_KeyPress );
			// Three digits is enough for 100. A larger typed value such as 999 is clamped to 100
			// in txtTran_TextChanged.
			txtTran.MaxLength	= 3;

			//背景情報を取得する
			bool b = FillComboBox();

			//一番目を選択する
			if( cmbName.Items.Count > 0 ) cmbName.SelectedIndex = 0;

			//フォントダイアログ
			dlgFont.AllowVerticalFonts = false;		//縦書きフォントを選択するのを許可しない
			// The limits below match MAX_FONT_SIZE and MIN_FONT_SIZE, which GetFont also enforces
			// on stored values.
			dlgFont.FontMustExist = true;			//存在しないフォントを使用しようとした場合　エラーメッセージを出す
			dlgFont.ShowColor = false;				//ダイアログにフォントの色を指定するコントロールを表示させない
			dlgFont.ShowApply = false;				//ダイアログに「適用」ボタンを表示しない
			dlgFont.ShowEffects = false;			//ダイアログに取り消し線や下線などの選択コントロールを表示させない
			dlgFont.AllowVectorFonts = true;		//ベクタ フォントの選択を許可する
			dlgFont.MaxSize = MAX_FONT_SIZE;		//ダイアログに表示できるフォントの最大ポイントを指定する
			dlgFont.MinSize = MIN_FONT_SIZE;		//ダイアログに表示できるフォントの最小ポイントを指定する
			
			//カラーダイアログ
			dlgColor.FullOpen = true;				//カスタムカラーを編集するコントロール一式の表示
			dlgColor.AnyColor = true;
			// Keeps the dialog's custom color array so btnColor_Click can put the current color in
			// slot 0 and keep the user's other custom colors across openings.
			nCustomColors = dlgColor.CustomColors;
			
			//ツールチップ
			tipDelete.SetToolTip(this.btnDelete, Common.GetResourceString("IDS_PBV3_COMMON_DELETE"));
			// Each term button gets a tooltip from the same resource key its click handler
			// inserts, except the IP and MAC buttons, whose tooltip keys differ from their insert
			// keys.
			tipSave.SetToolTip(this.btnSave, Common.GetResourceString("IDS_PBV3_COMMON_SAVE"));
			tipFont.SetToolTip(this.btnFont, Common.GetResourceString("IDS_PBV3_COMMON_FONT"));
			tipColor.SetToolTip(this.btnColor, Common.GetResourceString("IDS_PBV3_COMMON_COLOR"));
			tipPage.SetToolTip(this.btnPage, Common.GetResourceString("IDS_PBV3_COMMON_PAGE"));
			tipTotalPage.SetToolTip(this.btnTotalPage, Common.GetResourceString("IDS_PBV3_COMMON_TOTALPAGE"));
			tipDocument.SetToolTip(this.btnFileName, Common.GetResourceString("IDS_PBV3_COMMON_DOCUMENT"));
			tipDate.SetToolTip(this.btnDate, Common.GetResourceString("IDS_PBV3_COMMON_DATE"));
			tipTime.SetToolTip(this.btnTime, Common.GetResourceString("IDS_PBV3_COMMON_TIME"));
			tipAccount.SetToolTip(this.btnAccount, Common.GetResourceString("IDS_PBV3_COMMON_ACCOUNT"));
			tipUser.SetToolTip(this.btnUser, Common.GetResourceString("IDS_PBV3_COMMON_USER"));
			tipCompany.SetToolTip(this.btnCompany, Common.GetResourceString("IDS_PBV3_COMMON_COMPANY"));
			tipPosition.SetToolTip(this.btnPosition, Common.GetResourceString("IDS_PBV3_COMMON_POSITION"));
			tipGroup.SetToolTip(this.btnGroup, Common.GetResourceString("IDS_PBV3_COMMON_GROUP"));
			tipComputer.SetToolTip(this.btnComputerName, Common.GetResourceString("IDS_PBV3_COMMON_COMPUTERNAME"));
			tipIP.SetToolTip(this.btnIP, Common.GetResourceString("IDS_PBV3_COMMON_IPADDR"));
			tipMac.SetToolTip(this.btnMac, Common.GetResourceString("IDS_PBV3_COMMON_MACADDR"));
			tipPrinter.SetToolTip(this.btnPrinter, Common.GetResourceString("IDS_PBV3_COMMON_PRINTER"));
			
			//ボタンをデザインする            
         SetBtnDisable(nGroupID, strAccount, b);
			
			//カーソルを一番後に
			txtChar.Select(txtChar.Text.Length, 0);
		}
	
		/// <summary>
		/// 背景データの情報を取得
		/// </summary>
		private bool FillComboBox()
		{
			// Fills the preset list. The two reserved entries go in first so they always sit at
			// indices 0 and 1, then every Stamp_Name follows in the order the query sorts them. It
			// returns false when the query throws, after showing the error, and the constructor
			// passes that result on to SetBtnDisable.
			cmbName.Items.Insert(0, Common.GetResourceString("IDS_PB3LUP_LIMITSET_HDRSTMAP"));
			cmbName.Items.Insert(1, Common.GetResourceString("IDS_PBV3_COMMON_NONE"));

			//SQL
			string strSql = string.Format("Select Stamp_Name From {0} Order By Stamp_Name", strTableNA);

			try
			{
				DataSet ds = CAccessDB.Fill(strSql);
				// A result with no tables or no rows leaves only the two reserved entries and
				// still counts as success.
				if(ds.Tables.Count > 0)
				{
					foreach(DataRow dr in ds.Tables[0].Rows)
					{
						cmbName.Items.Insert(cmbName.Items.Count, dr["Stamp_Name"].ToString());
					}
				}
				return true;
			}
			catch(Exception exc)
			{
				// The reserved entries stay in the list even when the load fails, so index 0 can
				// still be selected.
				ShowErrMsg( exc );
				return false;
			}
		}

		/// <summary>
		/// 文字数（バイト単位）
		/// </summary>
		/// <param name="strInput"></param>
		/// <returns></returns>
		private int GetLengthByByte(string strInput)
		{
			// Counts bytes in the system default encoding, so a character that encodes as several
			// bytes uses more than one of the 255 allowed by InsertChar.
			return Encoding.Default.GetByteCount(strInput);
		}

		/// <summary>
		///  エラーメッセージを表示する
		/// </summary>
		/// <param name="err"> エラーメッセージ情報 </param>
		private void ShowErrMsg( Exception err )
		{
			// If the shared connection is closed, a fixed connection message replaces the
			// exception text, so a lost database shows one consistent message.
			if ( CAccessDB.connection.State == ConnectionState.Closed )
				MessageBox.Show( Common.GetResourceString("MES_MAINFRM_DB_CON"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error );
			else
				MessageBox.Show( err.Message, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error );
		}

		/// <summary>
		///	警告メッセージを表示する
		/// </summary>
		private void ShowWarnMsg( string strMsg )
		{
			// Owned by this form so the warning stays on top of it.
			MessageBox.Show( this, strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Warning );        
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed cleanup runs when disposing. The components container owns the tooltips
			// created with it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region InitializeComponent
		// メモ : 以下のプロシージャはウィンドウ フォーム デザイナで必要です。
		// 変更する場合はウィンドウ フォーム デザイナを使用してください。
		// コード エディタで変更しないでください。
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent ()
		{
			// Designer-generated layout. Event wiring here connects the transparency pair, the
			// preset list, and every button to the handlers below.
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmLimitSetStamp));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblPosition = new System.Windows.Forms.Label();
			this.lblAngel = new System.Windows.Forms.Label();
			this.txtChar = new System.Windows.Forms.TextBox();
			this.lblChar = new System.Windows.Forms.Label();
			this.btnPrinter = new System.Windows.Forms.Button();
			this.btnMac = new System.Windows.Forms.Button();
			this.btnIP = new System.Windows.Forms.Button();
			this.btnComputerName = new System.Windows.Forms.Button();
			this.btnGroup = new System.Windows.Forms.Button();
			this.btnPosition = new System.Windows.Forms.Button();
			this.btnCompany = new System.Windows.Forms.Button();
			this.btnUser = new System.Windows.Forms.Button();
			this.btnAccount = new System.Windows.Forms.Button();
			this.btnTime = new System.Windows.Forms.Button();
			this.btnDate = new System.Windows.Forms.Button();
			this.btnFileName = new System.Windows.Forms.Button();
			this.btnTotalPage = new System.Windows.Forms.Button();
			this.btnPage = new System.Windows.Forms.Button();
			this.btnFont = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.cmbName = new System.Windows.Forms.ComboBox();
			this.lblName = new System.Windows.Forms.Label();
			this.btnColor = new System.Windows.Forms.Button();
			this.lblTransparency = new System.Windows.Forms.Label();
			this.cmbAngel = new System.Windows.Forms.ComboBox();
			this.cmbPosition = new System.Windows.Forms.ComboBox();
			this.hsbTransparency = new System.Windows.Forms.HScrollBar();
			this.nudTransparency = new System.Windows.Forms.NumericUpDown();
			this.tipGroup = new System.Windows.Forms.ToolTip(this.components);
			this.tipDelete = new System.Windows.Forms.ToolTip(this.components);
			this.tipTime = new System.Windows.Forms.ToolTip(this.components);
			this.tipMac = new System.Windows.Forms.ToolTip(this.components);
			this.tipDocument = new System.Windows.Forms.ToolTip(this.components);
			this.tipSave = new System.Windows.Forms.ToolTip(this.components);
			this.tipAccount = new System.Windows.Forms.ToolTip(this.components);
			this.tipCompany = new System.Windows.Forms.ToolTip(this.components);
			this.tipComputer = new System.Windows.Forms.ToolTip(this.components);
			this.tipIP = new System.Windows.Forms.ToolTip(this.components);
			this.tipPosition = new System.Windows.Forms.ToolTip(this.components);
			this.tipPrinter = new System.Windows.Forms.ToolTip(this.components);
			this.tipUser = new System.Windows.Forms.ToolTip(this.components);
			this.tipDate = new System.Windows.Forms.ToolTip(this.components);
			this.tipPage = new System.Windows.Forms.ToolTip(this.components);
			this.tipTotalPage = new System.Windows.Forms.ToolTip(this.components);
			this.tipFont = new System.Windows.Forms.ToolTip(this.components);
			this.tipColor = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			((System.ComponentModel.ISupportInitialize)(this.nudTransparency)).BeginInit();
			// Layout stays suspended while the controls are set up, and ResumeLayout at the end
			// applies it once.
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			// Esc closes through CancelButton with DialogResult.Cancel, and the click handler sets
			// the same result.
			this.btnCancel.Location = new System.Drawing.Point(472, 224);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 31;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(384, 224);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 30;
			this.btnOK.Text = "OK";
			// Because btnOK is also the AcceptButton, pressing Enter runs btnOK_Click and copies
			// the settings into stStampInfo.
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// lblPosition
			// 
			this.lblPosition.Location = new System.Drawing.Point(16, 152);
			this.lblPosition.Name = "lblPosition";
			this.lblPosition.Size = new System.Drawing.Size(64, 19);
			this.lblPosition.TabIndex = 25;
			this.lblPosition.Text = "位置(&I)：";
			this.lblPosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblAngel
			// 
			this.lblAngel.Location = new System.Drawing.Point(16, 120);
			this.lblAngel.Name = "lblAngel";
			this.lblAngel.Size = new System.Drawing.Size(64, 19);
			this.lblAngel.TabIndex = 23;
			this.lblAngel.Text = "角度(&K)：";
			this.lblAngel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtChar
			// 
			this.txtChar.Location = new System.Drawing.Point(88, 88);
			// The character limit here is separate from the 255-byte limit InsertChar checks, so
			// text typed by hand is bounded only by character count.
			this.txtChar.MaxLength = 255;
			this.txtChar.Name = "txtChar";
			this.txtChar.Size = new System.Drawing.Size(408, 19);
			this.txtChar.TabIndex = 22;
			this.txtChar.Text = "";
			// 
			// lblChar
			// 
			this.lblChar.Location = new System.Drawing.Point(16, 88);
			this.lblChar.Name = "lblChar";
			this.lblChar.Size = new System.Drawing.Size(64, 19);
			this.lblChar.TabIndex = 21;
			this.lblChar.Text = "文字列(&S)：";
			this.lblChar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnPrinter
			// 
			this.btnPrinter.Image = ((System.Drawing.Image)(resources.GetObject("btnPrinter.Image")));
			this.btnPrinter.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnPrinter.Location = new System.Drawing.Point(472, 48);
			this.btnPrinter.Name = "btnPrinter";
			this.btnPrinter.Size = new System.Drawing.Size(24, 24);
			this.btnPrinter.TabIndex = 20;
			this.btnPrinter.Click += new System.EventHandler(this.btnPrinter_Click);
			// 
			// btnMac
			// 
			this.btnMac.Font = new System.Drawing.Font("MS UI Gothic", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnMac.Image = ((System.Drawing.Image)(resources.GetObject("btnMac.Image")));
			this.btnMac.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnMac.Location = new System.Drawing.Point(448, 48);
			this.btnMac.Name = "btnMac";
			this.btnMac.Size = new System.Drawing.Size(24, 24);
			this.btnMac.TabIndex = 19;
			this.btnMac.Click += new System.EventHandler(this.btnMac_Click);
			// 
			// btnIP
			// 
			this.btnIP.Image = ((System.Drawing.Image)(resources.GetObject("btnIP.Image")));
			this.btnIP.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnIP.Location = new System.Drawing.Point(424, 48);
			this.btnIP.Name = "btnIP";
			this.btnIP.Size = new System.Drawing.Size(24, 24);
			this.btnIP.TabIndex = 18;
			this.btnIP.Click += new System.EventHandler(this.btnIP_Click);
			// 
			// btnComputerName
			// 
			this.btnComputerName.Image = ((System.Drawing.Image)(resources.GetObject("btnComputerName.Image")));
			this.btnComputerName.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnComputerName.Location = new System.Drawing.Point(400, 48);
			this.btnComputerName.Name = "btnComputerName";
			this.btnComputerName.Size = new System.Drawing.Size(24, 24);
			this.btnComputerName.TabIndex = 17;
			this.btnComputerName.Click += new System.EventHandler(this.btnComputerName_Click);
			// 
			// btnGroup
			// 
			this.btnGroup.Font = new System.Drawing.Font("MS UI Gothic", 3.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnGroup.Image = ((System.Drawing.Image)(resources.GetObject("btnGroup.Image")));
			this.btnGroup.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnGroup.Location = new System.Drawing.Point(352, 48);
			this.btnGroup.Name = "btnGroup";
			this.btnGroup.Size = new System.Drawing.Size(24, 24);
			this.btnGroup.TabIndex = 16;
			this.btnGroup.Click += new System.EventHandler(this.btnGroup_Click);
			// 
			// btnPosition
			// 
			this.btnPosition.Font = new System.Drawing.Font("MS UI Gothic", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnPosition.Image = ((System.Drawing.Image)(resources.GetObject("btnPosition.Image")));
			this.btnPosition.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnPosition.Location = new System.Drawing.Point(328, 48);
			this.btnPosition.Name = "btnPosition";
			this.btnPosition.Size = new System.Drawing.Size(24, 24);
			this.btnPosition.TabIndex = 15;
			this.btnPosition.Click += new System.EventHandler(this.btnPosition_Click);
			// 
			// btnCompany
			// 
			this.btnCompany.Font = new System.Drawing.Font("MS UI Gothic", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnCompany.Image = ((System.Drawing.Image)(resources.GetObject("btnCompany.Image")));
			this.btnCompany.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnCompany.Location = new System.Drawing.Point(304, 48);
			this.btnCompany.Name = "btnCompany";
			this.btnCompany.Size = new System.Drawing.Size(24, 24);
			this.btnCompany.TabIndex = 14;
			this.btnCompany.Click += new System.EventHandler(this.btnCompany_Click);
			// 
			// btnUser
			// 
			this.btnUser.Font = new System.Drawing.Font("MS UI Gothic", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnUser.Image = ((System.Drawing.Image)(resources.GetObject("btnUser.Image")));
			this.btnUser.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnUser.Location = new System.Drawing.Point(280, 48);
			this.btnUser.Name = "btnUser";
			this.btnUser.Size = new System.Drawing.Size(24, 24);
			this.btnUser.TabIndex = 13;
			this.btnUser.Click += new System.EventHandler(this.btnUser_Click);
			// 
			// btnAccount
			// 
			this.btnAccount.Image = ((System.Drawing.Image)(resources.GetObject("btnAccount.Image")));
			this.btnAccount.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnAccount.Location = new System.Drawing.Point(256, 48);
			this.btnAccount.Name = "btnAccount";
			this.btnAccount.Size = new System.Drawing.Size(24, 24);
			this.btnAccount.TabIndex = 12;
			this.btnAccount.Click += new System.EventHandler(this.btnAccount_Click);
			// 
			// btnTime
			// 
			this.btnTime.Image = ((System.Drawing.Image)(resources.GetObject("btnTime.Image")));
			this.btnTime.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnTime.Location = new System.Drawing.Point(208, 48);
			this.btnTime.Name = "btnTime";
			this.btnTime.Size = new System.Drawing.Size(24, 24);
			this.btnTime.TabIndex = 11;
			this.btnTime.Click += new System.EventHandler(this.btnTime_Click);
			// 
			// btnDate
			// 
			this.btnDate.Image = ((System.Drawing.Image)(resources.GetObject("btnDate.Image")));
			this.btnDate.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnDate.Location = new System.Drawing.Point(184, 48);
			this.btnDate.Name = "btnDate";
			this.btnDate.Size = new System.Drawing.Size(24, 24);
			this.btnDate.TabIndex = 10;
			this.btnDate.Click += new System.EventHandler(this.btnDate_Click);
			// 
			// btnFileName
			// 
			this.btnFileName.Font = new System.Drawing.Font("MS UI Gothic", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.btnFileName.Image = ((System.Drawing.Image)(resources.GetObject("btnFileName.Image")));
			this.btnFileName.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnFileName.Location = new System.Drawing.Point(136, 48);
			this.btnFileName.Name = "btnFileName";
			this.btnFileName.Size = new System.Drawing.Size(24, 24);
			this.btnFileName.TabIndex = 9;
			this.btnFileName.Click += new System.EventHandler(this.btnFileName_Click);
			// 
			// btnTotalPage
			// 
			this.btnTotalPage.Image = ((System.Drawing.Image)(resources.GetObject("btnTotalPage.Image")));
			this.btnTotalPage.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnTotalPage.Location = new System.Drawing.Point(112, 48);
			this.btnTotalPage.Name = "btnTotalPage";
			this.btnTotalPage.Size = new System.Drawing.Size(24, 24);
			this.btnTotalPage.TabIndex = 8;
			this.btnTotalPage.Click += new System.EventHandler(this.btnTotalPage_Click);
			// 
			// btnPage
			// 
			this.btnPage.Image = ((System.Drawing.Image)(resources.GetObject("btnPage.Image")));
			this.btnPage.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnPage.Location = new System.Drawing.Point(88, 48);
			this.btnPage.Name = "btnPage";
			this.btnPage.Size = new System.Drawing.Size(24, 24);
			this.btnPage.TabIndex = 7;
			this.btnPage.Click += new System.EventHandler(this.btnPage_Click);
			// 
			// btnFont
			// 
			this.btnFont.Image = ((System.Drawing.Image)(resources.GetObject("btnFont.Image")));
			this.btnFont.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnFont.Location = new System.Drawing.Point(16, 48);
			this.btnFont.Name = "btnFont";
			this.btnFont.Size = new System.Drawing.Size(24, 24);
			this.btnFont.TabIndex = 5;
			this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
			// 
			// btnSave
			// 
			this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
			this.btnSave.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnSave.Location = new System.Drawing.Point(408, 8);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(24, 24);
			this.btnSave.TabIndex = 2;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
			this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnDelete.Location = new System.Drawing.Point(432, 8);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(24, 24);
			this.btnDelete.TabIndex = 3;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// cmbName
			// 
			this.cmbName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbName.Location = new System.Drawing.Point(100, 8);
			this.cmbName.Name = "cmbName";
			this.cmbName.Size = new System.Drawing.Size(304, 20);
			this.cmbName.TabIndex = 1;
			this.cmbName.SelectedIndexChanged += new System.EventHandler(this.cmbName_SelectedIndexChanged);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 10);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(88, 19);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "設定ファイル(&G)：";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnColor
			// 
			this.btnColor.Image = ((System.Drawing.Image)(resources.GetObject("btnColor.Image")));
			this.btnColor.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnColor.Location = new System.Drawing.Point(40, 48);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(24, 24);
			this.btnColor.TabIndex = 6;
			this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
			// 
			// lblTransparency
			// 
			this.lblTransparency.Location = new System.Drawing.Point(16, 184);
			this.lblTransparency.Name = "lblTransparency";
			this.lblTransparency.Size = new System.Drawing.Size(64, 19);
			this.lblTransparency.TabIndex = 27;
			this.lblTransparency.Text = "透明(&T)：";
			this.lblTransparency.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmbAngel
			// 
			this.cmbAngel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// Twenty-four items from 0 to 345 in steps of 15, so the index times 15 equals the
			// item's value. btnOK_Click and cmbName_SelectedIndexChanged rely on this.
			this.cmbAngel.Items.AddRange(new object[] {
														  "0",
														  "15",
														  "30",
														  "45",
														  "60",
														  "75",
														  "90",
														  "105",
														  "120",
														  "135",
														  "150",
														  "165",
														  "180",
														  "195",
														  "210",
														  "225",
														  "240",
														  "255",
														  "270",
														  "285",
														  "300",
														  "315",
														  "330",
														  "345"});
			this.cmbAngel.Location = new System.Drawing.Point(88, 120);
			this.cmbAngel.Name = "cmbAngel";
			this.cmbAngel.Size = new System.Drawing.Size(88, 20);
			this.cmbAngel.TabIndex = 24;
			// 
			// cmbPosition
			// 
			this.cmbPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// The order must match INDEX_CENTER (0) and INDEX_REPEAT (1). Every save writes the
			// index as 0 or 1.
			this.cmbPosition.Items.AddRange(new object[] {
															 "中央に表示",
															 "繰り返し表示"});
			this.cmbPosition.Location = new System.Drawing.Point(88, 152);
			this.cmbPosition.Name = "cmbPosition";
			this.cmbPosition.Size = new System.Drawing.Size(112, 20);
			this.cmbPosition.TabIndex = 26;
			// 
			// hsbTransparency
			// 
			this.hsbTransparency.Location = new System.Drawing.Point(88, 184);
			this.hsbTransparency.Name = "hsbTransparency";
			this.hsbTransparency.Size = new System.Drawing.Size(200, 17);
			this.hsbTransparency.TabIndex = 28;
			// The scroll bar keeps its default range. With Maximum 100 and LargeChange 10, the
			// highest value a user can reach is 100 − 10 + 1 = 91, which is where the 91 in the
			// sync handlers comes from.
			this.hsbTransparency.ValueChanged += new System.EventHandler(this.hsbTransparency_ValueChanged);
			// 
			// nudTransparency
			// 
			this.nudTransparency.Location = new System.Drawing.Point(296, 184);
			this.nudTransparency.Name = "nudTransparency";
			this.nudTransparency.Size = new System.Drawing.Size(56, 19);
			this.nudTransparency.TabIndex = 29;
			// Default range 0 to 100 with no decimals, so Value.ToString() gives a whole number
			// that ConvertStr can parse.
			this.nudTransparency.ValueChanged += new System.EventHandler(this.nudTransparency_ValueChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(8, 32);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(544, 184);
			this.groupBox1.TabIndex = 32;
			this.groupBox1.TabStop = false;
			// 
			// FrmLimitSetStamp
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(562, 255);
			this.Controls.Add(this.nudTransparency);
			this.Controls.Add(this.hsbTransparency);
			this.Controls.Add(this.cmbPosition);
			this.Controls.Add(this.cmbAngel);
			this.Controls.Add(this.lblTransparency);
			this.Controls.Add(this.btnColor);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblPosition);
			this.Controls.Add(this.lblAngel);
			this.Controls.Add(this.txtChar);
			this.Controls.Add(this.lblChar);
			this.Controls.Add(this.btnPrinter);
			this.Controls.Add(this.btnMac);
			this.Controls.Add(this.btnIP);
			this.Controls.Add(this.btnComputerName);
			this.Controls.Add(this.btnGroup);
			this.Controls.Add(this.btnPosition);
			this.Controls.Add(this.btnCompany);
			this.Controls.Add(this.btnUser);
			this.Controls.Add(this.btnAccount);
			this.Controls.Add(this.btnTime);
			this.Controls.Add(this.btnDate);
			this.Controls.Add(this.btnFileName);
			this.Controls.Add(this.btnTotalPage);
			this.Controls.Add(this.btnPage);
			this.Controls.Add(this.btnFont);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.cmbName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmLimitSetStamp";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "背景編集";
			this.Load += new System.EventHandler(this.FrmLimitSetStamp_Load);
			((System.ComponentModel.ISupportInitialize)(this.nudTransparency)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// テキストボックスとスクロールバーの同期実現１　スクロールバーを変更する　
		/// </summary>
		private void nudTransparency_ValueChanged(object sender, System.EventArgs e)
		{
			//処理の終わるまでスクロールバーに戻られない
			if(this.bChangeHsb)return;
			// Maps 0–100 onto the reachable 0–91 of the scroll bar and truncates. For example, 50
			// × 91 / 100 = 45.5 becomes 45, and 100 becomes 91.
			this.bChangeNud = true;
			

			//テキストボックスの値（100まで）をスクロールバーの値（91まで）に変換する
			int nTextboxValue = System.Int32.Parse(this.nudTransparency.Value.ToString());
			nTextboxValue = (int)((double)nTextboxValue * 91 / 100);
			// This assignment raises hsbTransparency_ValueChanged, which returns at once because
			// bChangeNud is set.
			this.hsbTransparency.Value = nTextboxValue;

			this.bChangeNud = false;
		}
		/// <summary>
		/// テキストボックスとスクロールバーの同期実現２　テキストボックスを変更する
		/// </summary>
		private void hsbTransparency_ValueChanged(object sender, System.EventArgs e)
		{
			//処理の終わるまでテキストボックスに戻られない
			if(this.bChangeNud)return;
			// Maps back by the inverse scale and truncates. For example, 45 × 100 / 91 = 49.45
			// becomes 49, and 91 becomes 100. The round trip 50 → 45 → 49 does not recover the
			// start value, which is why the guard stops the bounce.
			this.bChangeHsb = true;

			//スクロールバーの値を取得して（91)　テキストボックスの最大値（100）に変換する　やり方　①まず値をに100を掛ける　②スクロールバーの最大値で割る
			int nScrollValue = this.hsbTransparency.Value;
			nScrollValue = (int)((double)nScrollValue * 100.00 / 91.00);
			// Stays within 0–100 because the scroll value cannot pass 91.
			this.nudTransparency.Value = nScrollValue;
			this.bChangeHsb = false;
		}

		/// <summary>
		/// 「OK」ボタンのクリック時処理
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Moves the current state of the controls and fields into stStampInfo. The caller then
			// reads the public struct once ShowDialog returns OK.
			stStampInfo.strChar			= txtChar.Text;
			// Angle comes from the index, not the item text. For example, index 3 gives 45.
			stStampInfo.nAngle			= cmbAngel.SelectedIndex * 15;
			stStampInfo.nLatent_Pos		= cmbPosition.SelectedIndex;
			// Goes through ConvertStr, so text that does not parse gives 0.
			stStampInfo.nTransparency	= ConvertStr(this.nudTransparency.Value.ToString());
		    stStampInfo.nFontSize		= fontSize;
			stStampInfo.nFontCharSet	= fontCharSet;
			stStampInfo.strFontName		= fontName;
			stStampInfo.nFontStyle		= fontStyle;
			stStampInfo.nColorR			= nColorR;
			stStampInfo.nColorG			= nColorG;
			stStampInfo.nColorB			= nColorB;

			// Setting DialogResult on a modal form ends ShowDialog with OK.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		/// <summary>
		/// 透明度のフォーマットチェック
		/// </summary>
		private int ConvertStr(string strInput)
		{
			// Turns text into an int and never throws. Blank or whitespace text gives 0, and text
			// that int.Parse rejects, such as "12.5" or a number too big for an int, also gives 0.
			strInput = strInput.Trim();
			try
			{
				if(strInput.Length > 0) return int.Parse(strInput);
				else return 0;

			}
			catch
			{
				return 0;
			}
		}


		/// <summary>
		/// 透明度　入力情報を数字としてチェック
		/// </summary>
		private void txtTran_TextChanged(object sender, System.EventArgs e)
		{
			// Runs on every keystroke in the up-down's edit box. Empty text becomes 0, and
			// anything over 100 is clamped. Setting Value then fires nudTransparency_ValueChanged,
			// which moves the scroll bar.
			int nValue = ConvertStr(this.txtTran.Text);
			if(nValue < 0) nValue 		= 0;
			else if(nValue > 100) nValue= 100;
			this.nudTransparency.Value	= nValue;
		}

		/// <summary>
		/// 透明度　入力情報を数字としてチェック
		/// </summary>
		private void txtTran_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Filters keys by comparing the one-character string against "0" and "9". Digits and
			// backspace (char 8) reach the box, and other characters are marked handled so they
			// are not inserted.
			if(e.KeyChar.ToString().CompareTo("0")>=0 && e.KeyChar.ToString().CompareTo("9")<=0)
			{}
			else
			{
				if(e.KeyChar.Equals(System.Windows.Forms.Keys.Delete) || e.KeyChar==8)
				{
					return;
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// フォント情報を取得
		/// </summary>
		/// <param name="bNeedRtn"> 戻り値必要ファラグ </param>
		private Font GetFont( bool bNeedRtn )
		{
			// フォント名称
			if(fontName == null || fontName.Trim().Length <= 0) fontName = Common.GetResourceString("IDS_PBV3_COMMON_DEFAULTFONTNAME");
			
			//フォントサイズ
			if(fontSize < MIN_FONT_SIZE || fontSize > MAX_FONT_SIZE) fontSize = DEFAULT_FONTSIZE;
			
			//フォントスタイル
			FontStyle fontLs = FontStyle.Regular;
			// Before building a font, brings the stored font fields back into range: a blank name
			// becomes the resource default font, a size outside 4–144 becomes 48, an unknown style
			// code becomes regular, and a charset outside 0–255 becomes 128. With bNeedRtn false
			// it only does this cleanup and returns null. UpdateDB, InsertDB and UpdateName call
			// it that way before writing, and the font pick handler calls it with true to seed the
			// dialog.
			switch(fontStyle)
			{
				case FONTSTYLE_ITALIC:
					fontLs = FontStyle.Italic;
					break;
				case FONTSTYLE_BOLD:
					fontLs = FontStyle.Bold;
					break;
				case FONTSTYLE_BOLDITALIC:
					fontLs = FontStyle.Bold | FontStyle.Italic;
					break;
				default:
					// Resets the stored code as well, so a value such as 7 is written back to the
					// database as 0.
					fontStyle = FONTSTYLE_REGULAR;
					break;
			}

			//文字セット
			if(fontCharSet < 0 || fontCharSet > 255) fontCharSet = DEFAULT_FONTCHARSET;

			//戻り値不要の場合
			if(!bNeedRtn) return null;

			//フォント情報を取得
			return new Font( fontName, (float)fontSize, fontLs, GraphicsUnit.Point, (byte)fontCharSet, false );
		}
		
		/// <summary>
		/// フォント情報をグローバル変数に格納
		/// </summary>
		/// <param name="font"> フォント情報 </param>
		private void SetFont( Font font )
		{
			// Stores a font picked in the dialog. A null font leaves all fields unchanged.
			if(font != null)
			{
				//フォント名称
				fontName = font.Name;
				
				//フォントサイズ（四捨五入）
				fontSize = (int)font.Size;
			// Rounds half up by hand. For example, 10.5 becomes 10 then 11, and 10.4 stays 10.
			if((font.Size - (double)fontSize) >= 0.5) fontSize++;

				//フォントスタイル
				switch(font.Style)
				{
					// Only the four exact style combinations map to codes. Any other flag mix,
					// such as one that includes Underline, is stored as regular.
					case FontStyle.Regular:
						fontStyle = FONTSTYLE_REGULAR;
						break;
					case FontStyle.Bold:
						fontStyle = FONTSTYLE_BOLD;
						break;
					case FontStyle.Italic:
						fontStyle = FONTSTYLE_ITALIC;
						break;
					case (FontStyle.Bold | FontStyle.Italic):
						fontStyle = FONTSTYLE_BOLDITALIC;
						break;
					default:
						fontStyle = FONTSTYLE_REGULAR;
						break;
				}

				//文字セット
				fontCharSet = font.GdiCharSet;
			}
		}

		/// <summary>
		/// フォント選択ボタンクリック時
		/// </summary>
		private void btnFont_Click(object sender, System.EventArgs e)
		{
			//タグスタンプ用のフォント情報を取得
			dlgFont.Font = GetFont (true);
			
			//フォント選択ダイアログ
			if(dlgFont.ShowDialog().Equals(DialogResult.OK))
			{
				//フォント情報をグローバル変数に格納
				SetFont( dlgFont.Font );
			}
		}

		/// <summary>
		/// 文字色をグローバル変数から　①取得する。
		/// </summary>
		private Color GetColor()
		{
			// Builds an opaque color from the three stored channels. Values outside 0–255, which
			// QueryDB could read, make FromArgb throw.
			return Color.FromArgb(this.nColorR, this.nColorG, this.nColorB);
		}

		/// <summary>
		/// 文字色をグローバル変数に　②格納する。
		/// </summary>
		private void SetColor( Color clr )
		{
			// Keeps only R, G and B. Alpha is dropped because the stored format has no field for
			// it.
			nColorR = clr.R;
			nColorG = clr.G;
			nColorB = clr.B;
		}

		/// <summary>
		/// カラー選択ボタンクリック用
		/// </summary>
		private void btnColor_Click(object sender, System.EventArgs e)
		{
			// Opens the color dialog on the current color, also placing it in custom slot 0. The
			// slot takes a Win32 COLORREF packed as blue, green, red. For example, gray
			// 207,207,207 gives (207 × 256 + 207) × 256 + 207 = 13619151.
			Color clr = GetColor();
			dlgColor.Color = clr;
			this.nCustomColors[0] = (((clr.B * 256) + clr.G) * 256) + clr.R ;
			dlgColor.CustomColors = this.nCustomColors;

			if(dlgColor.ShowDialog().Equals(DialogResult.OK))
			{
				// The custom colors are kept only on OK, so slot 0 is rewritten on every opening
				// while the other slots carry over.
				this.nCustomColors = dlgColor.CustomColors;
				SetColor(dlgColor.Color);
			}			
		}

		/// <summary>
		/// 文字列を挿入する
		///	<param name="strInsertStrKey">　挿入したい文字</param>
		///  <param name="txtNow">　挿入したい文字を表示するテキストボックス</param>
		/// </summary>
		private void InsertChar(string strInsertStrKey, TextBox txtNow)
		{
			
					// Wraps the localized term in angle brackets and puts it in place of the
					// current selection, or at the caret when nothing is selected. For example,
					// with "AB" and the caret at 1, inserting "<X>" gives "A<X>B" with the caret
					// at 4.
					string strInsert = string.Format("<{0}>", Common.GetResourceString(strInsertStrKey));
					txtNow.Focus();
					int nBegin = txtNow.SelectionStart;
					int nEnd = txtNow.SelectionLength + nBegin;
					string sOld = txtNow.Text;
					sOld = sOld.Substring(0, nBegin) + strInsert + sOld.Substring(nEnd);
					// When the result would pass 255 bytes, the text and selection are left as
					// they were, and nothing is shown to the user.
					if(GetLengthByByte(sOld) <= MAX_LENGTH)
					{
						txtNow.Text = sOld;
						txtNow.SelectionStart = nBegin + strInsert.Length;
						txtNow.SelectionLength = 0;
					}
					txtNow.Focus();
		}

		#region 用語挿入
		/// <summary>
		/// Each term button below inserts its localized placeholder into the stamp text through
		/// InsertChar.
		/// </summary>
		private void btnPage_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_PAGE", txtChar);
		}

		private void btnTotalPage_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_TOTALPAGE", txtChar);
		}

		private void btnFileName_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_DOCUMENT", txtChar);
		}

		private void btnDate_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_DATE", txtChar);
		}

		private void btnTime_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_TIME", txtChar);
		}

		private void btnAccount_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_ACCOUNT", txtChar);
		}

		private void btnUser_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_USER", txtChar);
		}

		private void btnCompany_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_COMPANY", txtChar);
		}

		private void btnPosition_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_POSITION", txtChar);
		}

		private void btnGroup_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_GROUP", txtChar);
		}

		private void btnComputerName_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_COMPUTERNAME", txtChar);
		}

		private void btnIP_Click(object sender, System.EventArgs e)
		{
			// Uses a different resource key from this button's tooltip, so the inserted text and
			// the tooltip text can differ.
			InsertChar("IDS_PBV3_COMMON_IP", txtChar);
		}

		private void btnMac_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_MAC", txtChar);
		}

		private void btnPrinter_Click(object sender, System.EventArgs e)
		{
			InsertChar("IDS_PBV3_COMMON_PRINTER", txtChar);
		}
		#endregion
		
		private void FrmLimitSetStamp_Load(object sender, System.EventArgs e)
		{

		}


		#region 入力名情報を取得し又重複するかどうかチェックする
		
		/// <summary>
		///　名前付でウィンドウを表示する
		/// </summary>
		private bool GetNewName(int nMode)
		{
			// Opens the name dialog, with this form as owner and the current list text as the
			// starting name. It returns false on any result other than OK. On OK it reads the
			// shared m_strNewName, so that field must be non-null by then. The nMode argument is
			// not read.
			FrmPageTraceName frm = new FrmPageTraceName(frmThis, this.cmbName.Text);
			if(frm.ShowDialog().Equals(DialogResult.OK))
			{
				m_strNewName = m_strNewName.Trim();
				return true;
			}
			else return false; 
		}

		/// <summary>
		/// 名前が重複しているかどうかをチェックする
		/// </summary>
		private bool CheckRepeatName(string strName)
		{
			// Reports whether the trimmed name already matches a list entry exactly, using the
			// item's own equality and so case-sensitive. The reserved entries match too, which is
			// why btnSave_Click rejects them first. A blank name is never reported as a duplicate.
			strName = strName.Trim();
			if(strName.Length <= 0) return false;
			if(this.cmbName.Items.IndexOf(strName) >= 0)
			{
				return true;
			}
			return false;
		}

		#endregion

		/// <summary>
		/// ボックスを選択する
		/// </summary>
		private void SelItem(int nIndex)
		{
			// Selects nIndex, or the last entry if nIndex is past the end. For example, deleting
			// the last of six entries (index 5) leaves five, so index 4 is selected. Changing the
			// selection reloads the controls through cmbName_SelectedIndexChanged.
			int n = this.cmbName.Items.Count;
			if(nIndex >= n) this.cmbName.SelectedIndex = n - 1;
			else this.cmbName.SelectedIndex = nIndex;
		}

		/// <summary>
		/// 名前をデータベースに代入する。
		/// </summary>
		private bool UpdateName(string strOldName, string strNewName)
		{
			//フォント情報取得
			GetFont( false );
			
			//SQL
			string sOld = "Update {0} " + 
				"Set Stamp_Name = '{1}', Stamp_Char = '{2}', Stamp_Angle = {3}, Stamp_Position = {4}, Stamp_Transparency = {5},  " +
				"Stamp_Font_Name = '{6}', Stamp_Font_Style = '{7}', Stamp_Font_Size = {8}, Stamp_Font_CharSet = '{9}',  " +
				"Stamp_Color_R = {10}, Stamp_Color_G = {11}, Stamp_Color_B = {12} " +
				"Where Stamp_Name = '{13}' ";
			// Renames the preset strOldName to strNewName and rewrites all its settings in one
			// UPDATE. Every string has single quotes doubled. The angle is written as the selected
			// item's text, position is forced to 0 or 1, and style and charset are quoted while
			// size and colors are written bare. cmbAngel must have a selection here, or indexing
			// Items with −1 throws.
			string strSql = string.Format(sOld,
							strTableNA,
							strNewName.Replace("'", "''"),
							txtChar.Text.Replace("'", "''"),
							cmbAngel.Items[cmbAngel.SelectedIndex].ToString(),
							cmbPosition.SelectedIndex == 0 ? 0 : 1,
							nudTransparency.Value,
							fontName.Replace("'", "''"),
							fontStyle,
							fontSize,
							fontCharSet,
							nColorR,
							nColorG,
							nColorB,
							strOldName.Replace("'", "''"));
			// Its message is used only when the driver reports a negative row count.
			return ExcuteNonQuery( strSql, Common.GetResourceString( "MES_PBV3_TRACE_RENAMEFAIL" ) );
		}

		/// <summary>
		/// SQL文の実行
		/// </summary>
		private bool ExcuteNonQuery( string strSql, string strErrMsg )
		{
			// Runs one statement through CAccessDB.NonQuery. A negative result shows strErrMsg,
			// and an exception shows its own message; both return false. A count of zero, such as
			// an UPDATE whose name matched no row, still returns true.
			try
			{
				int n = CAccessDB.NonQuery( strSql );
				if(n < 0) 
				{
					ShowErrMsg( new Exception( strErrMsg ) );
					return false;
				}
			}
			catch ( Exception exc )
			{
				ShowErrMsg( exc );
				return false;
			}
			return true;
		}

		/// <summary>
		/// DataBaseを更新する
		/// </summary>
		private bool UpdateDB(string strName)
		{
			//フォント情報取得
			GetFont( false );
			
			//SQL
			string sOld = "Update {0} " + 
				"Set Stamp_Char = '{1}', Stamp_Angle = {2}, Stamp_Position = {3}, Stamp_Transparency = {4},  " +
				"Stamp_Font_Name = '{5}', Stamp_Font_Style = '{6}', Stamp_Font_Size = {7}, Stamp_Font_CharSet = '{8}',  " +
				"Stamp_Color_R = {9}, Stamp_Color_G = {10}, Stamp_Color_B = {11} " +
				"Where Stamp_Name = '{12}' ";
			// Overwrites the settings of the preset named strName with the current controls and
			// fields. It uses the same value formatting as UpdateName but keeps the name. It runs
			// after GetFont(false) has normalised the font fields, so those normalised values are
			// what gets stored.
			string strSql = string.Format(sOld,
				strTableNA,
				txtChar.Text.Replace("'", "''"),
				cmbAngel.Items[cmbAngel.SelectedIndex].ToString(),
				cmbPosition.SelectedIndex == 0 ? 0 : 1,
				nudTransparency.Value,
				fontName.Replace("'", "''"),
				fontStyle,
				fontSize,
				fontCharSet,
				nColorR,
				nColorG,
				nColorB,
				strName.Replace("'", "''"));
			return ExcuteNonQuery( strSql, Common.GetResourceString( "MES_PBV3_TRACE_SAVEFAIL" ) );
		}

		/// <summary>
		/// データベースに挿入する。
		/// </summary>
		private bool InsertDB(string strName)
		{
			//フォント情報取得
			GetFont( false );
			
			//SQL
			string sOld = "Insert {0} " +
				"(Stamp_Name, Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, " +
				" Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, " +
				" Stamp_Color_R, Stamp_Color_G, Stamp_Color_B) " +
				"Values ('{1}', '{2}', {3}, {4}, {5}, '{6}', '{7}', {8}, '{9}', {10}, {11}, {12})";
			// Adds a new preset row with the same column formatting as UpdateDB. Callers make sure
			// the name is not already in the list first, through the loop in btnSave_Click.
			string strSql = string.Format(sOld,
										  strTableNA,
				strName.Replace("'", "''"),
				txtChar.Text.Replace("'", "''"),
				cmbAngel.Items[cmbAngel.SelectedIndex].ToString(),
				cmbPosition.SelectedIndex == 0 ? 0 : 1,
				nudTransparency.Value,
				fontName.Replace("'", "''"),
				fontStyle,
				fontSize,
				fontCharSet,
				nColorR,
				nColorG,
				nColorB);
			return ExcuteNonQuery( strSql, Common.GetResourceString( "MES_PBV3_TRACE_SAVEFAIL" ) );
		}
		/// <summary>
		/// 文字列を保存するボタンクリック用処理
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			//ウィンドウを開く
			if(!GetNewName(0)) return;

			// This loop re-prompts until the name is non-empty, is not the "none" or header label,
			// and is not already in the list. The user can also confirm overwriting an existing
			// preset. Cancelling any prompt leaves without saving.
			while(true)
			{
				//チェック　有効でない文字を入力した場合
				if(m_strNewName.Length <= 0) 
				{
					//警告情報を表示
					ShowWarnMsg(Common.GetResourceString("MES_PB3LUP_TRACE_EMPTYCHAR"));
					
					// An empty name warns and prompts again. Cancelling that prompt ends the save.
					if(!GetNewName(0)) return;
				}
				else if(m_strNewName == Common.GetResourceString("IDS_PBV3_COMMON_NONE") || m_strNewName == Common.GetResourceString("IDS_PB3LUP_LIMITSET_HDRSTMAP"))
				{
					// The two reserved labels are checked before CheckRepeatName. Since both are
					// also list items, checking later would offer to overwrite them.
					ShowWarnMsg(Common.GetResourceString("MES_PB3LUP_TRACE_CHARNOTHING"));
					if(!GetNewName(0)) return;
				}
				else if(CheckRepeatName(m_strNewName))
				{
					if(MessageBox.Show(this, m_strNewName + "  " + Common.GetResourceString("MES_PB3LUP_TRACE_WARRINGWR"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning).Equals(DialogResult.OK) )
					{
						// On overwrite the result of UpdateDB is not checked. Selecting the entry
						// reloads it from the database, so the controls show whatever the table
						// now holds.
						UpdateDB(m_strNewName);
						int nn = this.cmbName.Items.IndexOf(m_strNewName);
						this.SelItem(nn);
						return;
					}
					// Declining the overwrite goes back to the name prompt instead of ending the
					// save.
					if(!GetNewName(0)) return;
				}
				else
				{
					break;
				}
			}

			//データベースに代入
			if(InsertDB(m_strNewName))
			{
				// A new name goes to the end of the list, not into sorted order, and is selected
				// there. The list is sorted again only the next time the form fills it.
				int nAdd = this.cmbName.Items.Count;
				this.cmbName.Items.Insert(nAdd, m_strNewName);
				this.SelItem(nAdd);
			}
		}

		/// <summary>
		/// データベースから情報をクエリする。
		/// </summary>
		private bool QueryDB(string strName)
		{
			//SQL
			string strSql = string.Format("SELECT Stamp_Char, Stamp_Angle, Stamp_Position, Stamp_Transparency, " +
											"Stamp_Font_Name, Stamp_Font_Style, Stamp_Font_Size, Stamp_Font_CharSet, " +
											"Stamp_Color_R, Stamp_Color_G, Stamp_Color_B FROM {0} WHERE Stamp_Name = '{1}'", 
											strTableNA, 
											strName.Replace("'", "''"));
			// Loads the first row for strName into the controls and font and color fields. It
			// returns false when there is no row, and leaves everything as it was.
			try
			{
				//データベースから情報をクエリする。
				DataSet ds = CAccessDB.Fill(strSql);
				if(ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					DataRow dr = ds.Tables[0].Rows[0];
					//文字列
					txtChar.Text = dr["Stamp_Char"].ToString();
					// The stored angle is matched against item text, so a value that is not one of
					// the 24 steps, such as 50, falls back to the "30" item.
					int nA = this.cmbAngel.Items.IndexOf(dr["Stamp_Angle"].ToString());
					// IndexOf returns −1 for no match, and the upper bound is checked as well.
					if(nA < 0 || nA >= this.cmbAngel.Items.Count)
						this.cmbAngel.SelectedIndex = this.cmbAngel.Items.IndexOf(DEFAULT_ANGEL);
					else
						cmbAngel.SelectedIndex = nA;

					//位置
					cmbPosition.SelectedIndex = dr["Stamp_Position"].ToString().Equals("0") ? 0 : 1;

					//透明度
					nudTransparency.Value = ConvertStr(dr["Stamp_Transparency"].ToString());

					//フォント名称
					fontName = dr["Stamp_Font_Name"].ToString();

					//フォントスタイル
					fontStyle = ConvertStr(dr["Stamp_Font_Style"].ToString());

					//フォントサイズ
					fontSize = ConvertStr(dr["Stamp_Font_Size"].ToString());

					//フォント文字セット
					fontCharSet = ConvertStr(dr["Stamp_Font_CharSet"].ToString());

					//カラー（RGB）
					nColorR = ConvertStr(dr["Stamp_Color_R"].ToString());
					// The channels are read unchecked. A value above 255 is kept here, and
					// GetColor throws on it later.
					nColorG = ConvertStr(dr["Stamp_Color_G"].ToString());
					nColorB = ConvertStr(dr["Stamp_Color_B"].ToString());
					
					// Font fields are taken as stored, and only GetFont brings them back into
					// range later. A stored transparency outside 0–100 makes the Value assignment
					// throw, so the catch shows the error after the earlier fields have already
					// changed.
					return true;
				}
				return false;
			}
			catch(Exception exc)
			{
				// Query or conversion errors are shown here and reported as false, and the
				// selection stays as it is.
				ShowErrMsg( exc );
				return false;
			}
		}

		/// <summary>
		/// コンボボックスの選択変更処理
		/// </summary>
		private void cmbName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Picks where the settings come from by list position. Index 1 resets to fixed
			// defaults, index 0 restores what the caller passed in, and any later index loads that
			// preset from the database.
			int nIndex = this.cmbName.SelectedIndex;
			// Mono raises this with no selection (-1) when Items.RemoveAt removes the selected preset; Windows doesn't
			if (nIndex < 0) return;

			// The "none" entry: empty text, a 30-degree angle, centred, transparency 70, the
			// resource default font at size 48, and gray 207,207,207.
			if(nIndex == 1)
			{	/*無し*/
				txtChar.Text = "";
				cmbAngel.SelectedIndex = cmbAngel.Items.IndexOf(DEFAULT_ANGEL);
				cmbPosition.SelectedIndex = 0;
				nudTransparency.Value = DEFAULT_TRANSPARENCY;
				fontName = Common.GetResourceString("IDS_PBV3_COMMON_DEFAULTFONTNAME");
				fontSize = DEFAULT_FONTSIZE;
				fontCharSet = DEFAULT_FONTCHARSET;
				fontStyle = FONTSTYLE_REGULAR;
				nColorR = 207;
				nColorG = 207;
				nColorB = 207;
			}
			else if(nIndex == 0)
			{	/*呼び出し元から渡された設定*/
				// The caller's setting. The angle index is nAngle / 15 with integer division, so
				// 50 gives 3 ("45"). Anything outside 0–23, such as 360 giving 24, falls back to
				// index 2 ("30").
				txtChar.Text = stStampInfo.strChar;
				int na = stStampInfo.nAngle / 15;
				if(na < 0 || na >= this.cmbAngel.Items.Count)
				{
					na = 2;
				}
				cmbAngel.SelectedIndex = na;
				// Assumes nLatent_Pos is 0 or 1. Any other value makes setting SelectedIndex
				// throw.
				cmbPosition.SelectedIndex = stStampInfo.nLatent_Pos;
				string sTr	= stStampInfo.nTransparency.ToString();
				sTr = sTr.Replace("%", "");
				sTr = sTr.Trim();
				if(sTr.Length > 0) nudTransparency.Value = stStampInfo.nTransparency;
				else nudTransparency.Value = DEFAULT_TRANSPARENCY;
				// Font and color come from the struct without checking. GetFont brings the font
				// back into range before it is used or saved.
				fontName	 		= stStampInfo.strFontName;
				fontStyle 			= stStampInfo.nFontStyle;
				fontSize  			= stStampInfo.nFontSize;
				fontCharSet			= stStampInfo.nFontCharSet;
				nColorR				= stStampInfo.nColorR;
				nColorG				= stStampInfo.nColorG;
				nColorB				= stStampInfo.nColorB;
			}
			else
			{
				// The list text is the Stamp_Name key used in the WHERE clause.
				QueryDB(cmbName.Items[nIndex].ToString());
			}
		}

		/// <summary>
		/// 取り消すボタンクリック
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Discards all edits. stStampInfo keeps whatever it held before, which is the caller's
			// value unless OK already ran.
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		///	確認メッセージを表示し　そして「OK」又は「いいえ」を取得します
		///	<param name="strMsg"> 表示されるメッセージ </param>
		/// </summary>
		private bool ShowAskMsg( string strMsg)
		{
			// Yes gives true, and No or closing the box gives false.
			if(MessageBox.Show(this, strMsg, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes)) return true;
			else return false;
		}

		/// <summary>
		/// 削除ボタンクリック
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// The two reserved entries cannot be deleted. Any other entry is removed from the list
			// only after the user confirms and the DELETE reports no error. The selection then
			// moves to the entry now at the same position, or to the last one.
			int nIndex = this.cmbName.SelectedIndex;
			
			//「背景を選択」の場合
			if(nIndex == 0)
			{
				//警告メッセージ
				this.ShowWarnMsg(Common.GetResourceString("MES_PBV3_TRACE_CANTDELETE"));
			}
			//「無し」の場合
			else if(nIndex == 1)
			{
				//警告メッセージ
				this.ShowWarnMsg(Common.GetResourceString("MES_PBV3_TRACE_CANTDELETENONT"));
			}
			//それ以外
			else
			{
				//警告メッセージ
				if(!this.ShowAskMsg(Common.GetResourceString("MES_PBV3_TRACE_SURETODELETE"))) return;
				
				// The row goes from the database first, so a failed delete leaves the list
				// unchanged.
				if(DeleteDB(this.cmbName.Items[nIndex].ToString()))
				{
					this.cmbName.Items.RemoveAt(nIndex);
					this.SelItem(nIndex);
				}
			}
		}

		/// <summary>
		/// データベースから削除する
		/// </summary>
		private bool DeleteDB(string strName)
		{
			//SQL
			string sOld = "Delete From {0} Where Stamp_Name = '{1}'";
			// Deletes every row whose Stamp_Name equals strName, with single quotes doubled.
			string strSql = string.Format(sOld,
				strTableNA,
				strName.Replace("'", "''"));
			return ExcuteNonQuery( strSql, Common.GetResourceString( "MES_PBV3_TRACE_DELETEFAIL" ) );
		}

		
        /// <summary>
        /// Enables or disables term buttons that make no sense for the editing context. A null
        /// account means group-level editing. If the group is found in T_Group with Type 1, the
        /// user, company, position and group buttons are disabled; otherwise, or on a query error,
        /// they are enabled, and the finally block makes sure that happens either way. For an
        /// account, the company and position buttons stay enabled only when the account row has a
        /// company or post name. A missing row or a query error disables both and returns false.
        /// When the initial preset load failed, no account query is run.
        /// </summary>
        private bool SetBtnDisable(int nGroupID, string strAccount, bool bCanQueryDB)
        {
            string strSql = null;
            if (strAccount == null)
            {
                bool bAdmin = false;
                try
                {
                    strSql = string.Format( "Select id From T_Group Where Type = 1 And id = {0}", nGroupID );
                    DataSet ds = CAccessDB.Fill(strSql);
                    // A missing table throws at Tables[0] and lands in the catch, which leaves
                    // bAdmin false.
                    if (ds != null && ds.Tables[0].Rows.Count > 0)
                    {
                        bAdmin = true;
                    }
                }
                catch (Exception exc)
                {
                    ShowErrMsg(exc);
                }
                finally
                {
                    this.btnUser.Enabled = !bAdmin;
                    this.btnCompany.Enabled = !bAdmin;
                    this.btnPosition.Enabled = !bAdmin;
					this.btnGroup.Enabled = !bAdmin;
				}
                return true;
            }

            // Skipping the account lookup when the first database read failed avoids a second
            // error message for the same problem. The buttons then keep their designer state,
            // which is enabled.
            if (bCanQueryDB)
            {
                //会社・役職名が未入力の場合、[会社]、[役職]を無効
                strSql = string.Format("Select CompanyName, PostName From T_Account Where GroupID = {0} And Account = '{1}'", nGroupID, strAccount.Replace("'", "''"));
                try
                {
                    DataSet ds = CAccessDB.Fill(strSql);
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {

                        DataRow dr = ds.Tables[0].Rows[0];
                        // Both names must be empty to disable the buttons. For example, a company
                        // name with no post name keeps both company and position enabled.
                        if (dr["CompanyName"].ToString().Length <= 0 && dr["PostName"].ToString().Length <= 0)
                        {
                            this.btnCompany.Enabled = false;
                            this.btnPosition.Enabled = false;
                        }
                        else
                        {
                            this.btnCompany.Enabled = true;
                            this.btnPosition.Enabled = true;
                        }
                        return true;
                    }
                }
                catch (Exception exc)
                {
                    ShowErrMsg(exc);
                }
                // Reached when the query returned no row or threw. Without a known account, the
                // company and position terms are turned off.
                this.btnCompany.Enabled = false;
                this.btnPosition.Enabled = false;
                return false;
            }
            else
            {
                return true;
            }
        }
	}
}
