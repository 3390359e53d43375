/*
 * Edits a print header and footer made of three header texts, three footer texts and one font. The
 * values can come from the caller, from an empty preset or from named presets stored in the
 * T_HeadFoot table. The constructor fills the preset combo, selects its first entry so the
 * caller's values load, and enables the placeholder buttons based on the group or account record.
 * Each placeholder button inserts a bracketed token into whichever text box last had focus, which
 * nSelTxtBox tracks. The font is held in four fields: GetFont normalizes them before each save,
 * SetFont fills them from the font dialog, and OK copies the texts and font into stHeadFootInfo
 * for the caller.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
  //////////////////////////////////////////////////////////
  public class  FrmLimitSetHeadFoot : System.Windows.Forms.Form
  {
    /// <summary>
    /// Static holder for a preset name. GetNewName trims it after the name dialog closes with OK,
    /// so it must be non-null by then, and btnSave_Click reads it as the name to save.
    /// </summary>
    public static string m_strNewName=null;
    /// <summary>
    /// Header and footer settings passed in by the caller and handed back through stHeadFootInfo.
    /// The six strings map to the six text boxes, and the three ints use the same style, size and
    /// charset codes as the form's font fields.
    /// </summary>
    public struct HEADFOOT_INFO
    {
      public string strHeadLeft;
      public string strHeadCenter;
      public string strHeadRight;
      public string strFootLeft;
      public string strFootCenter;
      public string strFootRight;
      public string strFontName;
      public int nFontSize;
      public int nFontStyle;
      public int nFontCharSet;
      ///////////////////////////////////////////////////////////////
      public static void Init(ref HEADFOOT_INFO ci)
      {	
        // Resets every field to the values the form also uses as defaults: empty texts, the same
        // font name as fontName, size 12, regular style and charset 128, matching DEFAULT_FONTSIZE
        // and DEFAULT_FONTCHARSET.
        ci.strHeadLeft = "";
        ci.strHeadCenter = "";
        ci.strHeadRight = "";
        ci.strFootLeft = "";
        ci.strFootCenter = "";
        ci.strFootRight = "";
        ci.strFontName = "ＭＳ Ｐゴシック";
        ci.nFontStyle = 0;
        ci.nFontSize = 12;
        ci.nFontCharSet = 128;
      }
    }
    ////////////////////////////////////
    public static System.Windows.Forms.Form frmThis=null;
    /// <summary>
    /// A single dialog reused for every font choice. The constructor limits it to sizes 4 to 26 and
    /// hides the color, apply and effects options.
    /// </summary>
    private System.Windows.Forms.FontDialog dlgFont=new FontDialog();
    //////////////////////////////////
    const int MAX_LENGTH = 255;
    /// <summary>
    /// Codes for the six text boxes. nSelTxtBox holds one of them, and GetCurTextBox maps it back
    /// to a control.
    /// </summary>
    const int N_SEL_LEFT=0;
    const int N_SEL_CENTER=1;
    const int N_SEL_RIGHT=2;
    const int N_SEL_LEFT_FOOT=3;
    const int N_SEL_CENTER_FOOT=4;
    const int N_SEL_RIGHT_FOOT=5;
    /// <summary>
    /// Starts as the header left box, so a placeholder button pressed before any text box has been
    /// entered inserts into txtLeft.
    /// </summary>
    private int nSelTxtBox=N_SEL_LEFT;
    ////////////////
    public const int N_MODE_HEAD=0;
    public const int N_MODE_FOOT=1;
    /////////////////////
    const int FONTSTYLE_REGULAR=0;
    const int FONTSTYLE_ITALIC=1;
    const int FONTSTYLE_BOLD=2;
    const int FONTSTYLE_BOLDITALIC=3;
    const int DEFAULT_FONTCHARSET=128;
    const int DEFAULT_FONTSIZE=12;
    /// <summary>
    /// GetFont replaces any size outside 4..26 with 12, which is the same range the font dialog
    /// allows.
    /// </summary>
    const int MAX_FONT_SIZE=26;
    const int MIN_FONT_SIZE=4;
    //////////////////
    private string strTableNA="T_HeadFoot";
    /// <summary>
    /// Current header and footer font. It is loaded from the chosen preset or the caller's struct,
    /// changed by the font dialog, written by saves and copied out on OK.
    /// </summary>
    private string fontName="ＭＳ Ｐゴシック";
    private int fontStyle=FONTSTYLE_REGULAR;
    private int fontCharSet=DEFAULT_FONTCHARSET;
    private int fontSize=DEFAULT_FONTSIZE;
    private System.Windows.Forms.Label lblName;
    private System.Windows.Forms.ComboBox cmbName;
    private System.Windows.Forms.Button btnDelete;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.Button btnFont;
    private System.Windows.Forms.Button btnPage;
    private System.Windows.Forms.Button btnTotalPage;
    private System.Windows.Forms.Button btnFileName;
    private System.Windows.Forms.Button btnDate;
    private System.Windows.Forms.Button btnTime;
    private System.Windows.Forms.Button btnAccount;
    private System.Windows.Forms.Button btnUser;
    private System.Windows.Forms.Button btnCompany;
    private System.Windows.Forms.Button btnPosition;
    private System.Windows.Forms.Button btnGroup;
    private System.Windows.Forms.Button btnComputerName;
    private System.Windows.Forms.Button btnIP;
    private System.Windows.Forms.Button btnMac;
    private System.Windows.Forms.Button btnPrinter;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.ComponentModel.IContainer components=null;
    private System.Windows.Forms.ToolTip tipRename;
    private System.Windows.Forms.ToolTip tipSave;
    private System.Windows.Forms.ToolTip tipDelete;
    private System.Windows.Forms.ToolTip tipFont;
    private System.Windows.Forms.ToolTip tipPage;
    private System.Windows.Forms.ToolTip tipTotalPage;
    private System.Windows.Forms.ToolTip tipDocument;
    private System.Windows.Forms.ToolTip tipDate;
    private System.Windows.Forms.ToolTip tipTime;
    private System.Windows.Forms.ToolTip tipAccount;
    private System.Windows.Forms.ToolTip tipUser;
    private System.Windows.Forms.ToolTip tipCompany;
    private System.Windows.Forms.ToolTip tipPosition;
    private System.Windows.Forms.ToolTip tipGroup;
    private System.Windows.Forms.ToolTip tipComputer;
    private System.Windows.Forms.ToolTip tipIP;
    private System.Windows.Forms.ToolTip tipMac;
    private System.Windows.Forms.ToolTip tipPrinter;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.TextBox txtLeft;
    private System.Windows.Forms.TextBox txtRight;
    private System.Windows.Forms.TextBox txtCenter;
    private System.Windows.Forms.Label lblRight;
    private System.Windows.Forms.Label lblCenter;
    private System.Windows.Forms.Label lblLeft;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtFootLeft;
    private System.Windows.Forms.TextBox txtFootRight;
    private System.Windows.Forms.TextBox txtFootCenter;
    private System.Windows.Forms.Label lblFootRight;
    private System.Windows.Forms.Label lblFootCenter;
    private System.Windows.Forms.Label lblFootLeft;
    private System.Windows.Forms.Label label2;
    //////////////////////////////////////////////////////////
    public HEADFOOT_INFO stHeadFootInfo;
    //////////////////////////////////////////////////////////
    public FrmLimitSetHeadFoot(int iGroupid,string sAccount,string sDomain,HEADFOOT_INFO stCI)
    {
      //
      // Windows フォーム デザイナ サポートに必要です。 
      InitializeComponent();
      //
      frmThis=this;
      // Kept so that selecting combo index 0 can restore the caller's values at any time.
      stHeadFootInfo=stCI;
      // FillComboBox returns false when the preset query fails. That flag later tells
      // SetBtnDisable whether to query the account.
      bool bExit=FillComboBox();
      // Selecting index 0 fires cmbName_SelectedIndexChanged, which loads the caller's values into
      // the text boxes and font fields.
      if (cmbName.Items.Count > 0) cmbName.SelectedIndex=0;
      ////
      dlgFont.AllowVerticalFonts=false;
      dlgFont.ShowColor=false;
      dlgFont.ShowApply=false;
      dlgFont.ShowEffects=false;
      dlgFont.FixedPitchOnly=false;
      dlgFont.MaxSize=MAX_FONT_SIZE;
      dlgFont.MinSize=MIN_FONT_SIZE;
      //////////////////
      tipDelete.SetToolTip( btnDelete  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_DELETE"));
      tipSave.SetToolTip( btnSave  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_SAVE"));  
      tipFont.SetToolTip( btnFont  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_FONT"));  
      tipPage.SetToolTip( btnPage  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_PAGE"));  
      tipTotalPage.SetToolTip( btnTotalPage  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_TOTALPAGE"));  
      tipDocument.SetToolTip( btnFileName  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_DOCUMENT"));  
      tipDate.SetToolTip( btnDate  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_DATE"));  
      tipTime.SetToolTip( btnTime  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_TIME"));  
      tipAccount.SetToolTip( btnAccount  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_ACCOUNT"));  
      tipUser.SetToolTip( btnUser  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_USER"));  
      tipCompany.SetToolTip( btnCompany  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_COMPANY"));  
      tipPosition.SetToolTip( btnPosition  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_POSITION"));  
      tipGroup.SetToolTip( btnGroup  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_GROUP"));  
      tipComputer.SetToolTip( btnComputerName  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_COMPUTERNAME"));  
      tipIP.SetToolTip( btnIP  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_IPADDR"));  
      tipMac.SetToolTip( btnMac  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_MACADDR"));  
      tipPrinter.SetToolTip( btnPrinter  ,comm.Common.GetResourceString("IDS_PBV3_COMMON_PRINTER"));  
      //////////////////
      SetBtnDisable(iGroupid,sAccount,bExit);
      // Puts the caret at the end of the left header text.
      txtLeft.Select(txtLeft.Text.Length,0);
      //
    }

    /// <summary>
    /// Enables placeholder buttons from the database. A null account means group settings: if the
    /// group id has a T_Group row with Type 1, the user, company, position and group buttons are
    /// disabled; otherwise they are enabled, and the finally block applies this even when the query
    /// throws. With an account and bCanQueryDB, company and position stay enabled only when the
    /// account row has a company or post name; a missing row or an error disables both and returns
    /// false. Without bCanQueryDB nothing changes and true is returned.
    /// </summary>
    private bool SetBtnDisable(int nGroupID,string strAccount,bool bCanQueryDB)
    {
      string strSql=null;
      if (null==strAccount) //グループ管理設定
      {
        strSql=string.Format("Select id From T_Group Where Type = 1 And id = {0}",nGroupID);
        //////////////////////////////////////////////////////
        bool bCorrrect=false;
        try
        {
          DataSet ds=CAccessDB.Fill(strSql);
          if (ds!=null && ds.Tables[0].Rows.Count >0) bCorrrect=true;
        }catch(Exception e)
        {
          ShowErrMsg(e);
        }finally
        {
          btnUser.Enabled=!bCorrrect;
          btnCompany.Enabled=!bCorrrect;
          btnPosition.Enabled=!bCorrrect;
          btnGroup.Enabled=!bCorrrect;
        }
        return true;
      }
      //////////////
      if (bCanQueryDB)
      {
        // Quotes in the account are doubled so the value stays inside its SQL string literal.
        strSql=string.Format("Select CompanyName, PostName From T_Account Where GroupID = {0} And Account = '{1}'",
                                nGroupID,strAccount.Replace("'","''"));
      
        try
        {
          DataSet ds=CAccessDB.Fill(strSql);
          if (ds.Tables.Count >0 && ds.Tables[0].Rows.Count>0)
          {
            DataRow dr=ds.Tables[0].Rows[0];
            // Both buttons share one test: if either name is non-empty, both stay enabled. For
            // example, company 'A' with an empty post name also enables the position button.
            if (dr["CompanyName"].ToString().Length <= 0 && dr["PostName"].ToString().Length <= 0)
            {
              btnCompany.Enabled=false;
              btnPosition.Enabled=false;
            }else
            {
              btnCompany.Enabled=true;
              btnPosition.Enabled=true;
            }
            return true;
          }
        }catch(Exception e)
        {
          ShowErrMsg(e);
        }
        // Reached when no account row matched or the query threw.
        btnCompany.Enabled=false;
        btnPosition.Enabled=false;
        return false;
      }else
      {
        return true;
      }
    }
    /// <returns>true:成功/false:失敗</returns>
    private bool FillComboBox()
    {
      // The two fixed entries occupy indexes 0 and 1, and btnDelete_Click and
      // cmbName_SelectedIndexChanged rely on that order. Stored presets follow from index 2 in
      // name order.
      cmbName.Items.Insert(0,                
                  comm.Common.GetResourceString("IDS_PB3LUP_LIMITSET_HDRSTMAP")//"<出力画面マッピング>"
                 );
      cmbName.Items.Insert(1,
                  comm.Common.GetResourceString("IDS_PBV3_COMMON_NONE")
                 );
      //////////////////////////////////////////
      string strSql=string.Format("Select Head_Foot_Name From {0} Order By Head_Foot_Name",strTableNA);
      try
      {
        DataSet ds=CAccessDB.Fill(strSql);
        if (ds.Tables.Count>0)
        {
          foreach (DataRow dr in ds.Tables[0].Rows)
          {
            // Appending at Count keeps the order the query returned.
            cmbName.Items.Insert(cmbName.Items.Count,dr["Head_Foot_Name"].ToString());
          }
        }
        return true;
      }catch(Exception e)
      {
        ShowErrMsg(e);
        // The two fixed entries stay in the combo even when the query fails.
        return false;
      }
    }
    /// <summary>
    /// Disposes the container that owns the tooltips created in InitializeComponent, then runs the
    /// base form cleanup.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    private void FrmLimitSetHeadFoot_Load(object sender, System.EventArgs e)
    {
    
    }
    #region Windows フォーム デザイナで生成されたコード 
    /// <summary>
    /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
    /// コード エディタで変更しないでください。
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmLimitSetHeadFoot));
      this.lblName = new System.Windows.Forms.Label();
      this.cmbName = new System.Windows.Forms.ComboBox();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnSave = new System.Windows.Forms.Button();
      this.btnFont = new System.Windows.Forms.Button();
      this.btnPage = new System.Windows.Forms.Button();
      this.btnTotalPage = new System.Windows.Forms.Button();
      this.btnFileName = new System.Windows.Forms.Button();
      this.btnDate = new System.Windows.Forms.Button();
      this.btnTime = new System.Windows.Forms.Button();
      this.btnAccount = new System.Windows.Forms.Button();
      this.btnUser = new System.Windows.Forms.Button();
      this.btnCompany = new System.Windows.Forms.Button();
      this.btnPosition = new System.Windows.Forms.Button();
      this.btnGroup = new System.Windows.Forms.Button();
      this.btnComputerName = new System.Windows.Forms.Button();
      this.btnIP = new System.Windows.Forms.Button();
      this.btnMac = new System.Windows.Forms.Button();
      this.btnPrinter = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.tipRename = new System.Windows.Forms.ToolTip(this.components);
      this.tipSave = new System.Windows.Forms.ToolTip(this.components);
      this.tipFont = new System.Windows.Forms.ToolTip(this.components);
      this.tipDelete = new System.Windows.Forms.ToolTip(this.components);
      this.tipPage = new System.Windows.Forms.ToolTip(this.components);
      this.tipTotalPage = new System.Windows.Forms.ToolTip(this.components);
      this.tipDocument = new System.Windows.Forms.ToolTip(this.components);
      this.tipDate = new System.Windows.Forms.ToolTip(this.components);
      this.tipTime = new System.Windows.Forms.ToolTip(this.components);
      this.tipAccount = new System.Windows.Forms.ToolTip(this.components);
      this.tipUser = new System.Windows.Forms.ToolTip(this.components);
      this.tipCompany = new System.Windows.Forms.ToolTip(this.components);
      this.tipPosition = new System.Windows.Forms.ToolTip(this.components);
      this.tipGroup = new System.Windows.Forms.ToolTip(this.components);
      this.tipComputer = new System.Windows.Forms.ToolTip(this.components);
      this.tipIP = new System.Windows.Forms.ToolTip(this.components);
      this.tipMac = new System.Windows.Forms.ToolTip(this.components);
      this.tipPrinter = new System.Windows.Forms.ToolTip(this.components);
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.txtFootLeft = new System.Windows.Forms.TextBox();
      this.txtFootRight = new System.Windows.Forms.TextBox();
      this.txtFootCenter = new System.Windows.Forms.TextBox();
      this.lblFootRight = new System.Windows.Forms.Label();
      this.lblFootCenter = new System.Windows.Forms.Label();
      this.lblFootLeft = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.lblLeft = new System.Windows.Forms.Label();
      this.lblCenter = new System.Windows.Forms.Label();
      this.txtCenter = new System.Windows.Forms.TextBox();
      this.lblRight = new System.Windows.Forms.Label();
      this.txtRight = new System.Windows.Forms.TextBox();
      this.txtLeft = new System.Windows.Forms.TextBox();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblName
      // 
      this.lblName.Location = new System.Drawing.Point(8, 10);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(96, 19);
      this.lblName.TabIndex = 0;
      this.lblName.Text = "設定ファイル(&G)：";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
      // btnFont
      // 
      this.btnFont.Image = ((System.Drawing.Image)(resources.GetObject("btnFont.Image")));
      this.btnFont.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnFont.Location = new System.Drawing.Point(8, 16);
      this.btnFont.Name = "btnFont";
      this.btnFont.Size = new System.Drawing.Size(24, 24);
      this.btnFont.TabIndex = 5;
      this.btnFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
      // 
      // btnPage
      // 
      this.btnPage.Image = ((System.Drawing.Image)(resources.GetObject("btnPage.Image")));
      this.btnPage.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnPage.Location = new System.Drawing.Point(80, 16);
      this.btnPage.Name = "btnPage";
      this.btnPage.Size = new System.Drawing.Size(24, 24);
      this.btnPage.TabIndex = 6;
      this.btnPage.Click += new System.EventHandler(this.btnPage_Click);
      // 
      // btnTotalPage
      // 
      this.btnTotalPage.Image = ((System.Drawing.Image)(resources.GetObject("btnTotalPage.Image")));
      this.btnTotalPage.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnTotalPage.Location = new System.Drawing.Point(104, 16);
      this.btnTotalPage.Name = "btnTotalPage";
      this.btnTotalPage.Size = new System.Drawing.Size(24, 24);
      this.btnTotalPage.TabIndex = 7;
      this.btnTotalPage.Click += new System.EventHandler(this.btnTotalPage_Click);
      // 
      // btnFileName
      // 
      this.btnFileName.Font = new System.Drawing.Font("MS UI Gothic", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
      this.btnFileName.Image = ((System.Drawing.Image)(resources.GetObject("btnFileName.Image")));
      this.btnFileName.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnFileName.Location = new System.Drawing.Point(128, 16);
      this.btnFileName.Name = "btnFileName";
      this.btnFileName.Size = new System.Drawing.Size(24, 24);
      this.btnFileName.TabIndex = 8;
      this.btnFileName.Click += new System.EventHandler(this.btnFileName_Click);
      // 
      // btnDate
      // 
      this.btnDate.Image = ((System.Drawing.Image)(resources.GetObject("btnDate.Image")));
      this.btnDate.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnDate.Location = new System.Drawing.Point(176, 16);
      this.btnDate.Name = "btnDate";
      this.btnDate.Size = new System.Drawing.Size(24, 24);
      this.btnDate.TabIndex = 9;
      this.btnDate.Click += new System.EventHandler(this.btnDate_Click);
      // 
      // btnTime
      // 
      this.btnTime.Image = ((System.Drawing.Image)(resources.GetObject("btnTime.Image")));
      this.btnTime.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnTime.Location = new System.Drawing.Point(200, 16);
      this.btnTime.Name = "btnTime";
      this.btnTime.Size = new System.Drawing.Size(24, 24);
      this.btnTime.TabIndex = 10;
      this.btnTime.Click += new System.EventHandler(this.btnTime_Click);
      // 
      // btnAccount
      // 
      this.btnAccount.Image = ((System.Drawing.Image)(resources.GetObject("btnAccount.Image")));
      this.btnAccount.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnAccount.Location = new System.Drawing.Point(248, 16);
      this.btnAccount.Name = "btnAccount";
      this.btnAccount.Size = new System.Drawing.Size(24, 24);
      this.btnAccount.TabIndex = 11;
      this.btnAccount.Click += new System.EventHandler(this.btnAccount_Click);
      // 
      // btnUser
      // 
      this.btnUser.Font = new System.Drawing.Font("MS UI Gothic", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
      this.btnUser.Image = ((System.Drawing.Image)(resources.GetObject("btnUser.Image")));
      this.btnUser.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnUser.Location = new System.Drawing.Point(272, 16);
      this.btnUser.Name = "btnUser";
      this.btnUser.Size = new System.Drawing.Size(24, 24);
      this.btnUser.TabIndex = 12;
      this.btnUser.Click += new System.EventHandler(this.btnUser_Click);
      // 
      // btnCompany
      // 
      this.btnCompany.Font = new System.Drawing.Font("MS UI Gothic", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
      this.btnCompany.Image = ((System.Drawing.Image)(resources.GetObject("btnCompany.Image")));
      this.btnCompany.Location = new System.Drawing.Point(296, 16);
      this.btnCompany.Name = "btnCompany";
      this.btnCompany.Size = new System.Drawing.Size(24, 24);
      this.btnCompany.TabIndex = 13;
      this.btnCompany.Click += new System.EventHandler(this.btnCompany_Click);
      // 
      // btnPosition
      // 
      this.btnPosition.Font = new System.Drawing.Font("MS UI Gothic", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
      this.btnPosition.Image = ((System.Drawing.Image)(resources.GetObject("btnPosition.Image")));
      this.btnPosition.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnPosition.Location = new System.Drawing.Point(320, 16);
      this.btnPosition.Name = "btnPosition";
      this.btnPosition.Size = new System.Drawing.Size(24, 24);
      this.btnPosition.TabIndex = 14;
      this.btnPosition.Click += new System.EventHandler(this.btnPosition_Click);
      // 
      // btnGroup
      // 
      this.btnGroup.Font = new System.Drawing.Font("MS UI Gothic", 3.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
      this.btnGroup.Image = ((System.Drawing.Image)(resources.GetObject("btnGroup.Image")));
      this.btnGroup.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnGroup.Location = new System.Drawing.Point(344, 16);
      this.btnGroup.Name = "btnGroup";
      this.btnGroup.Size = new System.Drawing.Size(24, 24);
      this.btnGroup.TabIndex = 15;
      this.btnGroup.Click += new System.EventHandler(this.btnGroup_Click);
      // 
      // btnComputerName
      // 
      this.btnComputerName.Image = ((System.Drawing.Image)(resources.GetObject("btnComputerName.Image")));
      this.btnComputerName.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnComputerName.Location = new System.Drawing.Point(392, 16);
      this.btnComputerName.Name = "btnComputerName";
      this.btnComputerName.Size = new System.Drawing.Size(24, 24);
      this.btnComputerName.TabIndex = 16;
      this.btnComputerName.Click += new System.EventHandler(this.btnComputerName_Click);
      // 
      // btnIP
      // 
      this.btnIP.Image = ((System.Drawing.Image)(resources.GetObject("btnIP.Image")));
      this.btnIP.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnIP.Location = new System.Drawing.Point(416, 16);
      this.btnIP.Name = "btnIP";
      this.btnIP.Size = new System.Drawing.Size(24, 24);
      this.btnIP.TabIndex = 17;
      this.btnIP.Click += new System.EventHandler(this.btnIP_Click);
      // 
      // btnMac
      // 
      this.btnMac.Font = new System.Drawing.Font("MS UI Gothic", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
      this.btnMac.Image = ((System.Drawing.Image)(resources.GetObject("btnMac.Image")));
      this.btnMac.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnMac.Location = new System.Drawing.Point(440, 16);
      this.btnMac.Name = "btnMac";
      this.btnMac.Size = new System.Drawing.Size(24, 24);
      this.btnMac.TabIndex = 18;
      this.btnMac.Click += new System.EventHandler(this.btnMac_Click);
      // 
      // btnPrinter
      // 
      this.btnPrinter.Image = ((System.Drawing.Image)(resources.GetObject("btnPrinter.Image")));
      this.btnPrinter.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
      this.btnPrinter.Location = new System.Drawing.Point(464, 16);
      this.btnPrinter.Name = "btnPrinter";
      this.btnPrinter.Size = new System.Drawing.Size(24, 24);
      this.btnPrinter.TabIndex = 19;
      this.btnPrinter.Click += new System.EventHandler(this.btnPrinter_Click);
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(384, 328);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(80, 24);
      this.btnOK.TabIndex = 32;
      this.btnOK.Text = "OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(472, 328);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(80, 24);
      this.btnCancel.TabIndex = 33;
      this.btnCancel.Text = "キャンセル";
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.txtFootLeft);
      this.groupBox1.Controls.Add(this.txtFootRight);
      this.groupBox1.Controls.Add(this.txtFootCenter);
      this.groupBox1.Controls.Add(this.lblFootRight);
      this.groupBox1.Controls.Add(this.lblFootCenter);
      this.groupBox1.Controls.Add(this.lblFootLeft);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.lblLeft);
      this.groupBox1.Controls.Add(this.lblCenter);
      this.groupBox1.Controls.Add(this.txtCenter);
      this.groupBox1.Controls.Add(this.lblRight);
      this.groupBox1.Controls.Add(this.txtRight);
      this.groupBox1.Controls.Add(this.txtLeft);
      this.groupBox1.Controls.Add(this.btnIP);
      this.groupBox1.Controls.Add(this.btnComputerName);
      this.groupBox1.Controls.Add(this.btnGroup);
      this.groupBox1.Controls.Add(this.btnPosition);
      this.groupBox1.Controls.Add(this.btnCompany);
      this.groupBox1.Controls.Add(this.btnUser);
      this.groupBox1.Controls.Add(this.btnAccount);
      this.groupBox1.Controls.Add(this.btnTime);
      this.groupBox1.Controls.Add(this.btnDate);
      this.groupBox1.Controls.Add(this.btnFileName);
      this.groupBox1.Controls.Add(this.btnTotalPage);
      this.groupBox1.Controls.Add(this.btnPage);
      this.groupBox1.Controls.Add(this.btnFont);
      this.groupBox1.Controls.Add(this.btnPrinter);
      this.groupBox1.Controls.Add(this.btnMac);
      this.groupBox1.Location = new System.Drawing.Point(8, 32);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(544, 288);
      this.groupBox1.TabIndex = 4;
      this.groupBox1.TabStop = false;
      // 
      // txtFootLeft
      // 
      this.txtFootLeft.Location = new System.Drawing.Point(88, 192);
      this.txtFootLeft.MaxLength = MAX_LENGTH;
      this.txtFootLeft.Name = "txtFootLeft";
      this.txtFootLeft.Size = new System.Drawing.Size(440, 19);
      this.txtFootLeft.TabIndex = 27;
      this.txtFootLeft.Text = "";
      this.txtFootLeft.Enter += new System.EventHandler(this.txtFootLeft_Enter);
      // 
      // txtFootRight
      // 
      this.txtFootRight.Location = new System.Drawing.Point(88, 256);
      this.txtFootRight.MaxLength = MAX_LENGTH;
      this.txtFootRight.Name = "txtFootRight";
      this.txtFootRight.Size = new System.Drawing.Size(440, 19);
      this.txtFootRight.TabIndex = 31;
      this.txtFootRight.Text = "";
      this.txtFootRight.Enter += new System.EventHandler(this.txtFootRight_Enter);
      // 
      // txtFootCenter
      // 
      this.txtFootCenter.Location = new System.Drawing.Point(88, 224);
      this.txtFootCenter.MaxLength = MAX_LENGTH;
      this.txtFootCenter.Name = "txtFootCenter";
      this.txtFootCenter.Size = new System.Drawing.Size(440, 19);
      this.txtFootCenter.TabIndex = 29;
      this.txtFootCenter.Text = "";
      this.txtFootCenter.Enter += new System.EventHandler(this.txtFootCenter_Enter);
      // 
      // lblFootRight
      // 
      this.lblFootRight.Location = new System.Drawing.Point(16, 256);
      this.lblFootRight.Name = "lblFootRight";
      this.lblFootRight.Size = new System.Drawing.Size(56, 19);
      this.lblFootRight.TabIndex = 30;
      this.lblFootRight.Text = "右側(&D)：";
      this.lblFootRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblFootCenter
      // 
      this.lblFootCenter.Location = new System.Drawing.Point(16, 224);
      this.lblFootCenter.Name = "lblFootCenter";
      this.lblFootCenter.Size = new System.Drawing.Size(56, 19);
      this.lblFootCenter.TabIndex = 28;
      this.lblFootCenter.Text = "中央(&B)：";
      this.lblFootCenter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblFootLeft
      // 
      this.lblFootLeft.Location = new System.Drawing.Point(16, 192);
      this.lblFootLeft.Name = "lblFootLeft";
      this.lblFootLeft.Size = new System.Drawing.Size(56, 19);
      this.lblFootLeft.TabIndex = 26;
      this.lblFootLeft.Text = "左側(&A)：";
      this.lblFootLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 168);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(72, 16);
      this.label2.TabIndex = 55;
      this.label2.Text = "フッター";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 48);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 16);
      this.label1.TabIndex = 48;
      this.label1.Text = "ヘッダー";
      // 
      // lblLeft
      // 
      this.lblLeft.Location = new System.Drawing.Point(16, 72);
      this.lblLeft.Name = "lblLeft";
      this.lblLeft.Size = new System.Drawing.Size(56, 19);
      this.lblLeft.TabIndex = 20;
      this.lblLeft.Text = "左側(&L)：";
      this.lblLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblCenter
      // 
      this.lblCenter.Location = new System.Drawing.Point(16, 104);
      this.lblCenter.Name = "lblCenter";
      this.lblCenter.Size = new System.Drawing.Size(56, 19);
      this.lblCenter.TabIndex = 22;
      this.lblCenter.Text = "中央(&C)：";
      this.lblCenter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // txtCenter
      // 
      this.txtCenter.Location = new System.Drawing.Point(88, 104);
      this.txtCenter.MaxLength = MAX_LENGTH;
      this.txtCenter.Name = "txtCenter";
      this.txtCenter.Size = new System.Drawing.Size(440, 19);
      this.txtCenter.TabIndex = 23;
      this.txtCenter.Text = "";
      this.txtCenter.Enter += new System.EventHandler(this.txtCenter_Enter);
      // 
      // lblRight
      // 
      this.lblRight.Location = new System.Drawing.Point(16, 136);
      this.lblRight.Name = "lblRight";
      this.lblRight.Size = new System.Drawing.Size(56, 19);
      this.lblRight.TabIndex = 24;
      this.lblRight.Text = "右側(&R)：";
      this.lblRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // txtRight
      // 
      this.txtRight.Location = new System.Drawing.Point(88, 136);
      this.txtRight.MaxLength = MAX_LENGTH;
      this.txtRight.Name = "txtRight";
      this.txtRight.Size = new System.Drawing.Size(440, 19);
      this.txtRight.TabIndex = 25;
      this.txtRight.Text = "";
      this.txtRight.Enter += new System.EventHandler(this.txtRight_Enter);
      // 
      // txtLeft
      // 
      this.txtLeft.Location = new System.Drawing.Point(88, 72);
      this.txtLeft.MaxLength = MAX_LENGTH;
      this.txtLeft.Name = "txtLeft";
      this.txtLeft.Size = new System.Drawing.Size(440, 19);
      this.txtLeft.TabIndex = 21;
      this.txtLeft.Text = "";
      this.txtLeft.Enter += new System.EventHandler(this.txtLeft_Enter);
      // 
      // FrmLimitSetHeadFoot
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(562, 359);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnSave);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.cmbName);
      this.Controls.Add(this.lblName);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FrmLimitSetHeadFoot";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "ヘッダー/フッター編集";
      this.Load += new System.EventHandler(this.FrmLimitSetHeadFoot_Load);
      this.groupBox1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Normalizes the font fields in place and, when bNeedRtn is true, builds a Font from them. An
    /// empty name becomes the localized default name, a size outside 4..26 becomes 12, an unknown
    /// style code becomes regular, and a charset outside 0..255 becomes 128 because it is cast to a
    /// byte. InsertDB, UpdateDB and UpdateName call it with false just for this normalization; for
    /// example, a stored size of 0 is saved back as 12.
    /// </summary>
    private Font GetFont(bool bNeedRtn)
    {
      //////////////////////
      if (null==fontName || fontName.Trim().Length <=0) fontName=comm.Common.GetResourceString("IDS_PBV3_COMMON_DEFAULTFONTNAME");
      if (fontSize<MIN_FONT_SIZE || fontSize>MAX_FONT_SIZE) fontSize=DEFAULT_FONTSIZE;
      ////////////////////////////
      FontStyle fs=FontStyle.Regular;
      switch (fontStyle)
      {
        case FONTSTYLE_REGULAR:
          fs=FontStyle.Regular;
          break;
        case FONTSTYLE_ITALIC:
          fs=FontStyle.Italic;
          break;
        case FONTSTYLE_BOLD:
          fs=FontStyle.Bold;
          break;
        case FONTSTYLE_BOLDITALIC:
          fs=FontStyle.Bold|FontStyle.Italic;
          break;
        default:
          fontStyle=FONTSTYLE_REGULAR;
          break;
      }
      /////////////////////////////
      if (fontCharSet<0 || fontCharSet>255) fontCharSet=DEFAULT_FONTCHARSET;
      if (!bNeedRtn) return null;
      else return new Font(fontName,fontSize,fs,GraphicsUnit.Point,(System.Byte)fontCharSet,false);
    }

    /// <summary>
    /// Copies a font chosen in the dialog into the fields. A null font leaves them unchanged.
    /// </summary>
    private void SetFont(Font font)
    {
      if (null!=font)
      {
        fontName=font.Name;
        fontSize=(int)font.Size;
        // Rounds the point size half up because the field is an int. For example, 10.5 truncates
        // to 10, and since 10.5 - 0.5 >= 10 it rises to 11, while 10.4 stays 10.
        if (font.Size-0.5 >=fontSize) fontSize ++;
        // The switch compares the whole flag value, so only the four plain combinations map to
        // their codes. A style that also carries underline or strikeout falls to regular.
        switch (font.Style)
        {
          case FontStyle.Regular:
            fontStyle=FONTSTYLE_REGULAR;
            break;
          case FontStyle.Bold:
            fontStyle=FONTSTYLE_BOLD;
            break;
          case FontStyle.Italic:
            fontStyle=FONTSTYLE_ITALIC;
            break;
          case FontStyle.Bold | FontStyle.Italic:
            fontStyle=FONTSTYLE_BOLDITALIC;
            break;
          default:
            fontStyle=FONTSTYLE_REGULAR;
            break;
        }
        // GdiCharSet is a byte, so it always passes GetFont's 0..255 check.
        fontCharSet=font.GdiCharSet;
      }
    }
    private void btnFont_Click(object sender, System.EventArgs e)
    {
      // Opening the dialog with the current font shows the active settings. A cancelled dialog
      // leaves every field untouched.
      dlgFont.Font=GetFont(true);
      if (dlgFont.ShowDialog().Equals(DialogResult.OK))
      {
        SetFont(dlgFont.Font);
      }
    }

    /// <summary>
    /// Shows the name dialog, owned by frmThis and seeded with the combo text. On OK it trims
    /// m_strNewName, so surrounding spaces never make an existing name look new, and returns true.
    /// Cancel returns false and leaves m_strNewName as it was.
    /// </summary>
    private bool GetNewName(int nMode)
    {
      FrmPageTraceName frm=new FrmPageTraceName(frmThis,cmbName.Text);
      if (frm.ShowDialog().Equals(DialogResult.OK))
      {
        m_strNewName=m_strNewName.Trim();
        return true;
      }else return false;
    }
    /// <summary>
    /// Saves the current texts and font as a named preset. A new name is inserted into the table,
    /// appended to the combo and selected.
    /// </summary>
    private void btnSave_Click(object sender, System.EventArgs e)
    {
      if(!GetNewName(0)) return;
      // This loop asks for the name again until it is non-empty, is not the "none" or header text
      // and is not a duplicate, or until the user cancels the name dialog. Confirming a duplicate
      // overwrites it and leaves the method inside the loop.
      while (true)
      {
        if (!(m_strNewName.Length>0))//名称为空	            
        {
          ShowWarnMsg(comm.Common.GetResourceString("MES_PB3LUP_TRACE_EMPTYCHAR"));
          if(!GetNewName(0)) return; 
        }else if (m_strNewName==comm.Common.GetResourceString("IDS_PBV3_COMMON_NONE") || m_strNewName==comm.Common.GetResourceString("IDS_PB3LUP_LIMITSET_HDRSTMAP"))//"なし"
        {
          ShowWarnMsg(comm.Common.GetResourceString("MES_PB3LUP_TRACE_CHARNOTHING"));
          if(!GetNewName(0)) return; 
        }else if (CheckRepeatName(m_strNewName))			//名称が重複た	
        {
          if (MessageBox.Show(this,m_strNewName+"  "+comm.Common.GetResourceString("MES_PB3LUP_TRACE_WARRINGWR"),comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.OKCancel,MessageBoxIcon.Warning).Equals(DialogResult.OK))
          {
            	UpdateDB(m_strNewName);                             //Setting Is Save To DB
                // IndexOf finds the existing entry because CheckRepeatName matched the name
                // against the combo items.
                int nSelIndex=cmbName.Items.IndexOf(m_strNewName);
                SelItem(nSelIndex);		                       
                return;
          }else
          {
            if(!GetNewName(0)) return;
          }
        }else
        {
          break;
        }
      }//while
      //////////////////////save 
      if(InsertDB(m_strNewName))
      {
        // Appended at the end rather than placed in name order.
        int nNewIndex=cmbName.Items.Count;
        cmbName.Items.Insert(nNewIndex,m_strNewName);
        SelItem(nNewIndex);
      }	 	        
    }
    /// <returns>true:yes/false:no</returns>
    private bool ShowAskMsg(string strMsg)
    {
      // Asks a yes/no question with the shared title; only Yes returns true.
      if (MessageBox.Show(this,strMsg,comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.YesNo,MessageBoxIcon.Question).Equals(DialogResult.Yes)) return true;
      else return false;
    }

    /// <summary>
    /// Selects nIndex, clamped to the last item. For example, after removing the last of five
    /// entries (index 4), Count is 4 and index 3 is selected. Choosing a different index reloads
    /// the fields through cmbName_SelectedIndexChanged; choosing the already selected index does
    /// not.
    /// </summary>
    private void SelItem(int nIndex)
    {
      int nCont=cmbName.Items.Count;
      if (nIndex>=nCont) cmbName.SelectedIndex=nCont-1;
      else cmbName.SelectedIndex=nIndex;
    }

    /// <summary>
    /// Deletes the selected stored preset after confirmation. Indexes 0 and 1 are the fixed entries
    /// and are refused with a warning.
    /// </summary>
    private void btnDelete_Click(object sender, System.EventArgs e)
    {
      int nCurIndex=cmbName.SelectedIndex;
      if (nCurIndex==0)//："<画面マッピング出力>"
      {
        ShowWarnMsg(comm.Common.GetResourceString("MES_PBV3_TRACE_CANTDELETE"));
        return ;
      }else if (nCurIndex==1)//"なし"
      {
        ShowWarnMsg(comm.Common.GetResourceString("MES_PBV3_TRACE_CANTDELETENONT"));
        return ;
      }
      if (ShowAskMsg(comm.Common.GetResourceString("MES_PBV3_TRACE_SURETODELETE"))==false) 
        return ;
      /////////////////////////////////////
      if(DeleteDB(cmbName.Items[nCurIndex].ToString()))	//Delete From DB Success!
      {
        // Removed from the combo only after the delete succeeds. Selecting the same index then
        // shows the next preset, or the previous one when the last was removed.
        cmbName.Items.RemoveAt(nCurIndex);
        SelItem(nCurIndex);
      }		
      ////////////////////////////////////
      return ;
    }

    private bool InsertDB(string strName)
    {
      // Brings out-of-range font values back to defaults before they are written. Quotes in every
      // text are doubled for the SQL literals.
      GetFont(false);
      string strSql=string.Format("Insert {0} (Head_Foot_Name, Head_Left_Char, Head_Center_Char, Head_Right_Char,"+
                              "Foot_Left_Char, Foot_Center_Char, Foot_Right_Char, "+
                              "Head_Foot_Font_Name, Head_Foot_Font_Style, Head_Foot_Font_Size, Head_Foot_Font_CharSet) Values ('{1}', '{2}', '{3}' ,'{4}', '{5}', '{6}', '{7}', '{8}', '{9}', {10}, '{11}')",
                              strTableNA,strName.Replace("'","''"),txtLeft.Text.Replace("'","''"),
                              txtCenter.Text.Replace("'","''"),txtRight.Text.Replace("'","''"),
                              txtFootLeft.Text.Replace("'","''"),txtFootCenter.Text.Replace("'","''"),txtFootRight.Text.Replace("'","''"),
                              fontName.Replace("'","''"),fontStyle,fontSize,fontCharSet
                         );
      // Returns false, after showing a message, when the statement throws or reports a negative
      // count.
      return ExcuteNonQuery(strSql,comm.Common.GetResourceString("MES_PBV3_TRACE_SAVEFAIL"));
    }

    /// <summary>
    /// Overwrites the texts and font of the row whose name matches strName; the name itself stays
    /// the same.
    /// </summary>
    private bool UpdateDB(string strName)
    {
      GetFont(false);
      string strSql=string.Format("Update {0} Set Head_Left_Char = '{1}' ,Head_Center_Char = '{2}' ,Head_Right_Char = '{3}' ,"+
                              "Foot_Left_Char = '{4}' ,Foot_Center_Char = '{5}' ,Foot_Right_Char = '{6}' ,"+
                              "Head_Foot_Font_Name = '{7}' ,Head_Foot_Font_Style = '{8}' ,Head_Foot_Font_Size = {9} ,Head_Foot_Font_CharSet = '{10}' "+
                              "Where Head_Foot_Name = '{11}'",
                              strTableNA,txtLeft.Text.Replace("'","''"),
                              txtCenter.Text.Replace("'","''"),txtRight.Text.Replace("'","''"),
                              txtFootLeft.Text.Replace("'","''"),txtFootCenter.Text.Replace("'","''"),txtFootRight.Text.Replace("'","''"),
                              fontName.Replace("'","''"),fontStyle,fontSize,fontCharSet,strName.Replace("'","''")
                                  );
      return ExcuteNonQuery(strSql,comm.Common.GetResourceString("MES_PBV3_TRACE_SAVEFAIL"));
    }

    /// <summary>
    /// Changes the row's name from strOldName to strNewName and writes the header text boxes and
    /// font in the same statement.
    /// </summary>
    private bool UpdateName(string strOldName,string strNewName)
    {
      GetFont(false);
      string strSql=string.Format("Update {0} Set Head_Foot_Name = '{1}' ,Left_Char = '{2}' ,Center_Char = '{3}' ,Right_char = '{4}' ,Head_Foot_Font_Name = '{5}' ,"+
                              "Head_Foot_Font_Style = '{6}' ,Head_Foot_Font_Size = {7} ,Head_Foot_Font_CharSet = '{8}' Where Head_Foot_Name = '{9}'",
                              strTableNA,strNewName.Replace("'","''"),txtLeft.Text.Replace("'","''"),
                              txtCenter.Text.Replace("'","''"),txtRight.Text.Replace("'","''"),
                              fontName.Replace("'","''"),fontStyle,fontSize,fontCharSet,strOldName.Replace("'","''")
                         );
      return ExcuteNonQuery(strSql,comm.Common.GetResourceString("MES_PBV3_TRACE_RENAMEFAIL"));
    }

    /// <summary>
    /// Removes the rows with the given name, quoting it the same way as the other statements do.
    /// </summary>
    private bool DeleteDB(string strName)
    {
      string strSql=string.Format("Delete From {0} Where Head_Foot_Name = '{1}'",
                              strTableNA,strName.Replace("'","''"));
      return ExcuteNonQuery(strSql,comm.Common.GetResourceString("MES_PBV3_TRACE_DELETEFAIL"));
    }

    /// <summary>
    /// Loads a stored preset into the six text boxes and the font fields. Numeric columns pass
    /// through ConvertStr, so a null or non-numeric value becomes 0; GetFont later turns a size of
    /// 0 into 12, and a style of 0 is regular. If no row matches, it returns false and leaves the
    /// fields as they were.
    /// </summary>
    private bool QueryDB(string strName)
    {
      string strSql=string.Format("SELECT Head_Left_Char, Head_Center_Char, Head_Right_Char, "+
                              "Foot_Left_Char, Foot_Center_Char, Foot_Right_Char,  "
                              +"Head_Foot_Font_Name, Head_Foot_Font_Style, Head_Foot_Font_Size,  Head_Foot_Font_CharSet "
                              +"FROM {0} WHERE Head_Foot_Name = '{1}'",
                              strTableNA,strName.Replace("'","''"));
      try
      {
        DataSet ds=CAccessDB.Fill(strSql);
        if (ds.Tables.Count>0 && ds.Tables[0].Rows.Count>0)
        {
          DataRow dr=ds.Tables[0].Rows[0];
          txtLeft.Text=dr["Head_Left_Char"].ToString();
          txtCenter.Text=dr["Head_Center_Char"].ToString();
          txtRight.Text=dr["Head_Right_Char"].ToString();
          txtFootLeft.Text=dr["Foot_Left_Char"].ToString();
          txtFootCenter.Text=dr["Foot_Center_Char"].ToString();
          txtFootRight.Text=dr["Foot_Right_Char"].ToString();
          fontName=dr["Head_Foot_Font_Name"].ToString();
          fontStyle=ConvertStr(dr["Head_Foot_Font_Style"].ToString());
          fontSize=ConvertStr(dr["Head_Foot_Font_Size"].ToString());
          fontCharSet=ConvertStr(dr["Head_Foot_Font_CharSet"].ToString());
          return true;
        }
        return false;
      }catch(Exception e)
      {
        ShowErrMsg(e);
        return false;
      }
    }

    /// <summary>
    /// Runs a statement through CAccessDB.NonQuery. Zero affected rows still counts as success;
    /// only a negative count or an exception shows strErrMsg or the exception and returns false.
    /// </summary>
    private bool ExcuteNonQuery(string strSql,string strErrMsg)
    {
      try
      {
        int nSaveCount=CAccessDB.NonQuery(strSql);
        if (nSaveCount<0)
        {
          ShowErrMsg(new Exception(strErrMsg));
          return false;
        }
      }catch(Exception e)
      {
        ShowErrMsg(e);
        return false;
      }	 
      return true;
    }

    /// <summary>
    /// True when the trimmed name exactly matches any combo entry, including the two fixed ones. An
    /// empty name is never a duplicate.
    /// </summary>
    private bool CheckRepeatName(string strName)
    {
      strName=strName.Trim();
      if (!(strName.Length>0)) return false;
      else if (cmbName.Items.IndexOf(strName)>=0)
      {
        return true;
      }
      else return false;
    }

    /// <summary>
    /// Parses an integer column value. An empty string, non-numeric text or an overflowing number
    /// all give 0.
    /// </summary>
    private int ConvertStr(string strInput)
    {
      try
      {
        if (strInput.Length >0) return int.Parse(strInput);
      }catch
      {
      }
      return 0;
    }
    private void cmbName_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      int nSelIndex=cmbName.SelectedIndex;
      // Mono raises this with no selection (-1) when Items.RemoveAt removes the selected preset; Windows doesn't
      if (nSelIndex < 0) return;
      // Index 1 clears every text and restores the default font, index 0 restores the caller's
      // struct, and any other index reads the stored preset by its name.
      if (nSelIndex==1) //Default
      {
        txtLeft.Text="";
        txtRight.Text="";
        txtCenter.Text="";
        txtFootLeft.Text="";
        txtFootRight.Text="";
        txtFootCenter.Text="";
        fontName=comm.Common.GetResourceString("IDS_PBV3_COMMON_DEFAULTFONTNAME");
        fontSize=DEFAULT_FONTSIZE;
        fontCharSet=DEFAULT_FONTCHARSET;
        fontStyle=FONTSTYLE_REGULAR;
      }else if (nSelIndex==0)//<出力画面マッピング>
      {
        txtLeft.Text=stHeadFootInfo.strHeadLeft;
        txtCenter.Text=stHeadFootInfo.strHeadCenter;
        txtRight.Text=stHeadFootInfo.strHeadRight;
        txtFootLeft.Text=stHeadFootInfo.strFootLeft;
        txtFootCenter.Text=stHeadFootInfo.strFootCenter;
        txtFootRight.Text=stHeadFootInfo.strFootRight;
        fontName=stHeadFootInfo.strFontName;
        fontSize=stHeadFootInfo.nFontSize;
        fontCharSet=stHeadFootInfo.nFontCharSet;
        fontStyle=stHeadFootInfo.nFontStyle;
      }else
      {
        // If the row is gone, QueryDB returns false and the previous values stay on screen.
        QueryDB(cmbName.Items[nSelIndex].ToString());
      }
    }
    /// <param name="strInsertStrKey">插入的字符-稍微改动、能适应多语言界面</param>
    private void InsertChar(string  strInsertStrKey,System.Windows.Forms.TextBox txtNow)
    {
      // Inserts the localized placeholder name in angle brackets over txtNow's current selection.
      // For example, text 'ab' with 'b' selected (start 1, length 1) and name X becomes 'a<X>'
      // with the caret at 4.
      string strDisplayName =comm.Common.GetResourceString(strInsertStrKey);
      string strInsert=string.Format("<{0}>",strDisplayName);
      txtNow.Focus();
      int nStart=txtNow.SelectionStart;
      int nEnd=txtNow.SelectionLength+nStart;
      string strChanged=txtNow.Text;
      strChanged=strChanged.Substring(0,nStart)+strInsert+strChanged.Substring(nEnd);
      // The limit is measured in bytes of Encoding.Default, not in characters, and an insertion
      // that would exceed 255 bytes is dropped without a message.
      if (GetLengthByByte(strChanged)<= MAX_LENGTH)
      {
        txtNow.Text=strChanged;
        txtNow.SelectionStart=nStart+strInsert.Length;
        txtNow.SelectionLength=0;
      }
      // Focus returns to the box even when the insertion was refused, so typing continues there.
      txtNow.Focus();
    }

    /// <summary>
    /// Returns the box for nSelTxtBox; any value other than the first five codes yields
    /// txtFootRight.
    /// </summary>
    private System.Windows.Forms.TextBox GetCurTextBox()
    {
      if (nSelTxtBox==N_SEL_RIGHT) return txtRight;
      else if (nSelTxtBox==N_SEL_CENTER) return txtCenter;
      else if (nSelTxtBox==N_SEL_LEFT) return txtLeft;
      else if (nSelTxtBox==N_SEL_LEFT_FOOT) return txtFootLeft;
      else if (nSelTxtBox==N_SEL_CENTER_FOOT) return txtFootCenter;
      else return txtFootRight;
    }

    /// <summary>
    /// The Enter handlers record the last text box that had focus, because clicking a placeholder
    /// button moves focus to that button.
    /// </summary>
    private void txtLeft_Enter(object sender, System.EventArgs e)
    {
      nSelTxtBox=N_SEL_LEFT;
    }

    private void txtCenter_Enter(object sender, System.EventArgs e)
    {
      nSelTxtBox=N_SEL_CENTER;
    }

    private void txtRight_Enter(object sender, System.EventArgs e)
    {
      nSelTxtBox=N_SEL_RIGHT;
    }

    private void btnPage_Click(object sender, System.EventArgs e)
    {//"ページ番号";
      // Each placeholder button inserts the token for its resource key into the remembered box.
      InsertChar("IDS_PBV3_COMMON_PAGE",GetCurTextBox());
    }

    private void btnTotalPage_Click(object sender, System.EventArgs e)
    {//"総ページ数";
      InsertChar("IDS_PBV3_COMMON_TOTALPAGE",GetCurTextBox());
    }

    private void btnFileName_Click(object sender, System.EventArgs e)
    {//"ドキュメント名";
      InsertChar("IDS_PBV3_COMMON_DOCUMENT",GetCurTextBox());
    }

    private void btnDate_Click(object sender, System.EventArgs e)
    {//"印刷日付";
      InsertChar("IDS_PBV3_COMMON_DATE",GetCurTextBox());
    }

    private void btnTime_Click(object sender, System.EventArgs e)
    {//"印刷時刻";
      InsertChar("IDS_PBV3_COMMON_TIME",GetCurTextBox());
    }

    private void btnAccount_Click(object sender, System.EventArgs e)
    {//"アカウント";
      InsertChar("IDS_PBV3_COMMON_ACCOUNT",GetCurTextBox());
    }

    private void btnUser_Click(object sender, System.EventArgs e)
    {//"ユーザー名";
      InsertChar("IDS_PBV3_COMMON_USER",GetCurTextBox());
    }

    private void btnCompany_Click(object sender, System.EventArgs e)
    {//"会社名";
      InsertChar("IDS_PBV3_COMMON_COMPANY",GetCurTextBox());
    }

    private void btnPosition_Click(object sender, System.EventArgs e)
    {//"役職名";
      InsertChar("IDS_PBV3_COMMON_POSITION",GetCurTextBox());
    }

    private void btnGroup_Click(object sender, System.EventArgs e)
    {//"グループ階層名";
      InsertChar("IDS_PBV3_COMMON_GROUP",GetCurTextBox());
    }

    private void btnComputerName_Click(object sender, System.EventArgs e)
    {//"コンピュータ名"
      InsertChar("IDS_PBV3_COMMON_COMPUTERNAME",GetCurTextBox());
    }

    private void btnIP_Click(object sender, System.EventArgs e)
    {
      InsertChar("IDS_PBV3_COMMON_IP" ,GetCurTextBox());	
    }

    private void btnMac_Click(object sender, System.EventArgs e)
    {//Mac address
      InsertChar("IDS_PBV3_COMMON_MAC",GetCurTextBox());	
    }

    private void btnPrinter_Click(object sender, System.EventArgs e)
    {
      InsertChar("IDS_PBV3_COMMON_PRINTER",GetCurTextBox());	
    }

    private void btnOK_Click(object sender, System.EventArgs e)
    {
      // Copies the on-screen texts and the font fields into stHeadFootInfo, the public result the
      // caller reads after the dialog closes with OK. Nothing is written to the database here.
      stHeadFootInfo.nFontSize=fontSize;
      stHeadFootInfo.nFontCharSet=fontCharSet;
      stHeadFootInfo.strFontName=fontName;
      stHeadFootInfo.nFontStyle=fontStyle;
      stHeadFootInfo.strHeadLeft=txtLeft.Text;
      stHeadFootInfo.strHeadCenter=txtCenter.Text;
      stHeadFootInfo.strHeadRight=txtRight.Text;
      stHeadFootInfo.strFootLeft=txtFootLeft.Text;
      stHeadFootInfo.strFootCenter=txtFootCenter.Text;
      stHeadFootInfo.strFootRight=txtFootRight.Text;
      DialogResult=DialogResult.OK;
      Close();
    }

    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      // Leaves stHeadFootInfo as it was passed in.
      DialogResult=DialogResult.Cancel;
      Close();
    }
    
    private void ShowErrMsg(Exception err)
    {
      // When the CAccessDB connection is closed, a connection-failure message is shown instead of
      // the exception text.
      if (CAccessDB.connection.State==ConnectionState.Closed)
      {
        MessageBox.Show(comm.Common.GetResourceString("MES_MAINFRM_DB_CON"),comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);
      }else
      {
        MessageBox.Show(err.Message,comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Error);
      }
    }

    private void ShowWarnMsg(string  strMsg)
    {
      MessageBox.Show(this,strMsg,comm.Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
    }
    //
    private int GetLengthByByte(string strInput)
    {
      // Byte count under the default encoding, which InsertChar checks against MAX_LENGTH. A
      // multi-byte character counts as more than 1.
      return System.Text.Encoding.Default.GetByteCount(strInput);
    }

    private void txtFootLeft_Enter(object sender, System.EventArgs e)
    {
      // The footer boxes record their codes the same way the header boxes do.
      nSelTxtBox=N_SEL_LEFT_FOOT;
    }

    private void txtFootCenter_Enter(object sender, System.EventArgs e)
    {
      nSelTxtBox=N_SEL_CENTER_FOOT;
    }

    private void txtFootRight_Enter(object sender, System.EventArgs e)
    {
      nSelTxtBox=N_SEL_RIGHT_FOOT;
    }

  }
}
