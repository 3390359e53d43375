/*
 * Shows a dialog that collects a server name, database name, login name and password, prefilled
 * from stored settings read through CAccessReg, and passes them to FrmWzdPro, which is shown
 * modally while this form is hidden. When FrmWzdPro returns OK, the OK handler runs queries
 * through CAccessDB and inserts default rows into T_OptionPrinter, T_Group, T_GroupLimit, T_Option
 * and further tables handled by CAccessDB helpers, but only where no existing row is found. It
 * then disposes itself. When FrmWzdPro returns Cancel, the form disposes itself if
 * CAccessDB.connection is still open. Otherwise it reloads the stored settings and shows itself
 * again so the user can retry.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
    public class FrmWzdCon : Form
    {

        /// <summary>
        /// Designer container. Dispose releases it only when it was created, and it stays null
        /// here.
        /// </summary>
        private System.ComponentModel.Container components = null;
        internal Label lblDBName;
        internal TextBox txtServerName;
        internal TextBox txtDBName;
        internal PictureBox PictureBox1;
        internal PictureBox pictureBox2;
        /// <summary>
        /// Passed to FrmWzdPro as its fifth argument. When checked, the OK handler asks for
        /// confirmation before continuing.
        /// </summary>
        internal CheckBox chkNewTable;
        internal Button btnCancel;
        internal Button btnOK;
        internal Label lblCon;
        internal GroupBox gupCon;
        /// <summary>
        /// Decides whether the stored login name and password are loaded into the fields. It is
        /// also passed to FrmWzdPro as its last argument.
        /// </summary>
        internal CheckBox chkSetting;
        internal TextBox txtUserID;
        internal TextBox txtPSW;
        internal Label lblUserID;
        internal Label lblServerName;
        internal Label lblPSW;

        /// <summary>
        /// The stored login name and password are loaded only when the stored connect flag is
        /// nonzero. Any exception while reading is swallowed, which leaves the remaining fields
        /// empty.
        /// </summary>
        public FrmWzdCon()
        {
            InitializeComponent();

            try
            {
                chkSetting.Checked = CAccessReg.CReadRegDbConnectFlag() == 0 ? false : true;
                txtServerName.Text = CAccessReg.CReadRegServerName().Trim();
                txtDBName.Text = CAccessReg.CReadRegDBName().Trim();
                if (chkSetting.Checked)
                {
                    txtUserID.Text = CAccessReg.CReadRegDBUserID().Trim();
                    txtPSW.Text = CAccessReg.CReadRegDBPwd().Trim();
                }
            }
            catch (Exception e1)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The pictureBox2 image and the form icon come from the form's resources. AcceptButton and
        /// CancelButton make Enter trigger btnOK and Esc trigger btnCancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmWzdCon));
            this.lblCon = new System.Windows.Forms.Label();
            this.PictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gupCon = new System.Windows.Forms.GroupBox();
            this.chkSetting = new System.Windows.Forms.CheckBox();
            this.txtUserID = new System.Windows.Forms.TextBox();
            this.txtPSW = new System.Windows.Forms.TextBox();
            this.lblUserID = new System.Windows.Forms.Label();
            this.lblServerName = new System.Windows.Forms.Label();
            this.lblPSW = new System.Windows.Forms.Label();
            this.chkNewTable = new System.Windows.Forms.CheckBox();
            this.txtDBName = new System.Windows.Forms.TextBox();
            this.lblDBName = new System.Windows.Forms.Label();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.gupCon.SuspendLayout();
            this.SuspendLayout();
            //
            // lblCon
            //
            this.lblCon.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblCon.Location = new System.Drawing.Point(176, 8);
            this.lblCon.Name = "lblCon";
            this.lblCon.Size = new System.Drawing.Size(216, 16);
            this.lblCon.TabIndex = 20;
            this.lblCon.Text = "SQL Serverに接続する画面";
            //
            // PictureBox1
            //
            this.PictureBox1.Location = new System.Drawing.Point(8, 0);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new System.Drawing.Size(168, 304);
            this.PictureBox1.TabIndex = 15;
            this.PictureBox1.TabStop = false;
            //
            // btnCancel
            //
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(360, 264);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 34;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            // btnOK
            //
            this.btnOK.BackColor = System.Drawing.SystemColors.Control;
            this.btnOK.Location = new System.Drawing.Point(272, 264);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 33;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // gupCon
            //
            this.gupCon.Controls.Add(this.chkSetting);
            this.gupCon.Controls.Add(this.txtUserID);
            this.gupCon.Controls.Add(this.txtPSW);
            this.gupCon.Controls.Add(this.lblUserID);
            this.gupCon.Controls.Add(this.lblServerName);
            this.gupCon.Controls.Add(this.lblPSW);
            this.gupCon.Controls.Add(this.chkNewTable);
            this.gupCon.Controls.Add(this.txtDBName);
            this.gupCon.Controls.Add(this.lblDBName);
            this.gupCon.Controls.Add(this.txtServerName);
            this.gupCon.Location = new System.Drawing.Point(176, 40);
            this.gupCon.Name = "gupCon";
            this.gupCon.Size = new System.Drawing.Size(264, 218);
            this.gupCon.TabIndex = 7;
            this.gupCon.TabStop = false;
            //
            // chkSetting
            //
            this.chkSetting.Location = new System.Drawing.Point(16, 157);
            this.chkSetting.Name = "chkSetting";
            this.chkSetting.Size = new System.Drawing.Size(232, 16);
            this.chkSetting.TabIndex = 18;
            this.chkSetting.Text = "ログイン名とパスワードを保存する（&O）";
            //
            // txtUserID
            //
            this.txtUserID.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtUserID.Location = new System.Drawing.Point(120, 89);
            this.txtUserID.MaxLength = 128;
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new System.Drawing.Size(128, 19);
            this.txtUserID.TabIndex = 15;
            this.txtUserID.Text = "";
            //
            // txtPSW
            //
            this.txtPSW.Location = new System.Drawing.Point(120, 120);
            this.txtPSW.MaxLength = 128;
            this.txtPSW.Name = "txtPSW";
            this.txtPSW.PasswordChar = '*';
            this.txtPSW.Size = new System.Drawing.Size(128, 19);
            this.txtPSW.TabIndex = 17;
            this.txtPSW.Text = "";
            //
            // lblUserID
            //
            this.lblUserID.Location = new System.Drawing.Point(18, 91);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new System.Drawing.Size(72, 16);
            this.lblUserID.TabIndex = 14;
            this.lblUserID.Text = "ログイン名（&L）";
            //
            // lblServerName
            //
            this.lblServerName.Location = new System.Drawing.Point(18, 31);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(80, 16);
            this.lblServerName.TabIndex = 10;
            this.lblServerName.Text = "サーバ名（&N）";
            //
            // lblPSW
            //
            this.lblPSW.Location = new System.Drawing.Point(18, 121);
            this.lblPSW.Name = "lblPSW";
            this.lblPSW.Size = new System.Drawing.Size(72, 16);
            this.lblPSW.TabIndex = 16;
            this.lblPSW.Text = "パスワード(&A)";
            //
            // chkNewTable
            //
            this.chkNewTable.Location = new System.Drawing.Point(16, 186);
            this.chkNewTable.Name = "chkNewTable";
            this.chkNewTable.Size = new System.Drawing.Size(232, 16);
            this.chkNewTable.TabIndex = 19;
            this.chkNewTable.Text = "テーブルを新規作成する(&T)";
            //
            // txtDBName
            //
            this.txtDBName.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtDBName.Location = new System.Drawing.Point(120, 58);
            this.txtDBName.MaxLength = 128;
            this.txtDBName.Name = "txtDBName";
            this.txtDBName.Size = new System.Drawing.Size(128, 19);
            this.txtDBName.TabIndex = 13;
            this.txtDBName.Text = "";
            //
            // lblDBName
            //
            this.lblDBName.Location = new System.Drawing.Point(18, 61);
            this.lblDBName.Name = "lblDBName";
            this.lblDBName.Size = new System.Drawing.Size(96, 16);
            this.lblDBName.TabIndex = 12;
            this.lblDBName.Text = "データベース名(&D)";
            //
            // txtServerName
            //
            this.txtServerName.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtServerName.Location = new System.Drawing.Point(120, 27);
            this.txtServerName.MaxLength = 128;
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new System.Drawing.Size(128, 19);
            this.txtServerName.TabIndex = 11;
            this.txtServerName.Text = "";
            this.txtServerName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtServerName_KeyDown);

            //
            // pictureBox2
            //
            this.pictureBox2.Image = ((System.Drawing.Image) (resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(0, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(168, 304);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 28;
            this.pictureBox2.TabStop = false;
            //
            // FrmWzdCon
            //
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(450, 301);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.lblCon);
            this.Controls.Add(this.PictureBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gupCon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmWzdCon";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ユーザー管理サーバ接続";
            this.gupCon.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Validation runs in a fixed order: server name, then database name, then a double quote
        /// in the database name, then login name. The first failure focuses the offending field and
        /// returns. An empty password is accepted.
        /// </summary>
        private void btnOK_Click(System.Object sender, System.EventArgs e)
        {
            if (txtServerName.Text.Trim().Length == 0)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(this, Common.GetResourceString("MES_DBCONN_LOGIN_SERVERNAME"),Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);//"サーバ名を入力して下さい"," 入力エラー"
                txtServerName.Focus();
                return;
            }
            if (txtDBName.Text.Trim().Length == 0)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(this, Common.GetResourceString("MES_DBCONN_LOGIN_DBNAME"),Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);//"データベース名を入力して下さい"," 入力エラー"
                txtDBName.Focus();
                return;
            }
            // This check runs on the untrimmed text, so a quote anywhere in the field is rejected.
            // Unlike the other checks, it does not reset the cursor.
            if (txtDBName.Text.IndexOf("\"") != -1)
            {
                MessageBox.Show(this, Common.GetResourceString("MES_OPTION_ERROR_DCHAR"),Common.GetResourceString("MES_DBCONN_MAIN_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation); //"ダブルクォーテーションは入力しないでください。"," 入力エラー"
                txtDBName.Focus();
                txtDBName.SelectAll();
                return;
            }

            if (txtUserID.Text.Trim().Length == 0)
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(this, Common.GetResourceString("MES_DBCONN_LOGIN_USR"),Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);//"ログイン名を入力してください"," 入力エラー"
                txtUserID.Focus();
                return;
            }

            bool blnCh = chkNewTable.Checked;
            // Every early return after this line sets the cursor back to Default, so the busy
            // cursor never stays on screen.
            this.Cursor = Cursors.AppStarting;

            if (blnCh == true)
            {
                // Choosing Cancel here stops the whole handler before FrmWzdPro is created.
                // Choosing OK continues with blnCh still true.
                if (MessageBox.Show(this, Common.GetResourceString("MES_DBCONN_CREATETABLE"), Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)//"新しいテーブルの作成は、既存のプリントバリア管理テーブルを廃棄します。よろしいですか？"," 入力エラー"
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
            }
            // All four values are trimmed before they are handed over, including the password. For
            // example, " pw " is passed as "pw".
            FrmWzdPro fPro = new FrmWzdPro(txtServerName.Text.Trim(), txtDBName.Text.Trim(), txtUserID.Text.Trim(), txtPSW.Text.Trim(), blnCh, chkSetting.Checked);
            try
            {
                // The owner is raised to TopMost while this form is hidden, so it stays in front
                // while the modal FrmWzdPro runs. Both success and retry paths set it back to
                // false.
                this.Owner.TopMost = true;
                this.Visible = false;

                this.Cursor = Cursors.Default;
                if (fPro.ShowDialog(this.Owner) == DialogResult.OK)
                {
                    fPro.Close();
                    this.Owner.TopMost = false;

                    // Each default-row step follows the same pattern. It queries, and if the
                    // reader is non-null with no rows, it closes the reader and runs an insert. A
                    // non-null reader that has rows is simply closed. A null reader skips the
                    // step.
                    string strSql = "SELECT * FROM T_OptionPrinter WHERE IsDefault = 0";
                    OdbcDataReader drData = CAccessDB.QueryTable(strSql);
                    if (drData != null)
                    {
                        if (drData.HasRows == false)
                        {
                            drData.Close();
                            strSql = "INSERT INTO T_OptionPrinter (PrinterDriverName, IsDefault) Values" + " ('Hyper Printer(PrintBarrier)', 0);";
                            CAccessDB.NonQuery(strSql);
                        }
                        else
                        {
                            drData.Close();
                        }
                    }


                    strSql = "SELECT id FROM T_Group WHERE Type = 1";
                    // Any exception from the group, limit, helper or T_Option steps is swallowed.
                    // Execution still reaches Dispose, so a partial set of default rows can
                    // remain.
                    try
                    {
                        drData = CAccessDB.QueryTable(strSql);
                        if (drData != null)
                        {
                            if (drData.HasRows == false)
                            {
                                drData.Close();
                                strSql = CAccessDB.GetStrInsertWorkGroup();
                                CAccessDB.NonQuery(strSql);
                            }
                            else
                            {
                                drData.Close();
                            }
                        }

                        strSql = "SELECT id FROM T_GroupLimit WHERE id = '1'";
                        drData = CAccessDB.QueryTable(strSql);
                        if (drData != null)
                        {
                            if (drData.HasRows == false)
                            {
                                drData.Close();
                                strSql = CAccessDB.GetStrInsertWorkGroupLimit();
                                CAccessDB.NonQuery(strSql);
                            }
                            else
                            {
                                drData.Close();
                            }
                        }

                        // These three helpers take the shared reader by reference. Its state after
                        // the calls depends on them, and it is reassigned by the T_Option query
                        // right after.
                        CAccessDB.InsertDefultPageGroupTrace(ref drData);
                        CAccessDB.InsertWorkGroupRyoutSetting(ref drData);
                        CAccessDB.InsertWorkGroupAllowPrinter(ref drData);

                        strSql = "SELECT * FROM T_Option";
                        drData = CAccessDB.QueryTable(strSql);
                        if (drData != null)
                        {
                            if (drData.HasRows == false)
                            {
                                drData.Close();
                                strSql = CAccessDB.GerStrInsertOption();
                                CAccessDB.NonQuery(strSql);
                            }
                            else
                            {
                                drData.Close();
                            }
                        }
                    }
                    catch
                    {
                    }
                    // The success path ends by disposing this form. Control still falls through to
                    // the reload code at the bottom of the handler.
                    this.Dispose();
                }
                else if (fPro.DialogResult == DialogResult.Cancel)
                {
                    try
                    {
                        // An open connection after Cancel is treated as a finished setup, so the
                        // form closes instead of asking again.
                        if (CAccessDB.connection.State != ConnectionState.Closed)
                        {
                            this.Dispose();
                            return;
                        }
                        else
                        {
                            // The connection is closed, so the fields are refilled from the stored
                            // settings, discarding what was typed. The form is shown again for
                            // another attempt.
                            chkSetting.Checked = CAccessReg.CReadRegDbConnectFlag() == 0 ? false : true;
                            txtServerName.Text = CAccessReg.CReadRegServerName().Trim();
                            txtDBName.Text = CAccessReg.CReadRegDBName().Trim();
                            if (chkSetting.Checked)
                            {
                                txtUserID.Text = CAccessReg.CReadRegDBUserID().Trim();
                                txtPSW.Text = CAccessReg.CReadRegDBPwd().Trim();
                            }
                            txtServerName.Focus();

                            this.Owner.TopMost = false;
                            this.Visible = true;
                            return;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                // Any exception that escapes the try block lands here. This includes a missing
                // Owner and a failure in the T_OptionPrinter step. FrmWzdPro is then shown again,
                // this time without an owner.
                this.Cursor = Cursors.Default;
                this.Visible = false;
                if (fPro.ShowDialog() == DialogResult.OK)
                {
                    fPro.Close();
                    this.Dispose();
                }
                else if (fPro.DialogResult == DialogResult.Cancel)
                {
                    try
                    {
                        // This repeats the Cancel handling of the main path. Here, though, the
                        // form is made visible and OK is selected after the reload, and focus is
                        // not moved to the server name.
                        if (CAccessDB.connection.State != ConnectionState.Closed)
                        {
                            this.Dispose();
                            return;
                        }
                        else
                        {
                            chkSetting.Checked = CAccessReg.CReadRegDbConnectFlag() == 0 ? false : true;
                            txtServerName.Text = CAccessReg.CReadRegServerName().Trim();
                            txtDBName.Text = CAccessReg.CReadRegDBName().Trim();
                            if (chkSetting.Checked)
                            {
                                txtUserID.Text = CAccessReg.CReadRegDBUserID().Trim();
                                txtPSW.Text = CAccessReg.CReadRegDBPwd().Trim();
                            }
                        }
                    }
                    catch
                    {
                    }
                    this.Visible = true;
                    btnOK.Select();
                }
            }
            // This point is reached after the OK branch and after the outer catch. The fields are
            // reloaded from the stored settings, and any read failure leaves them unchanged.
            this.Cursor = Cursors.Default;

            try
            {
                chkSetting.Checked = CAccessReg.CReadRegDbConnectFlag() == 0 ? false : true;
                txtServerName.Text = CAccessReg.CReadRegServerName().Trim();
                txtDBName.Text = CAccessReg.CReadRegDBName().Trim();
                if (chkSetting.Checked)
                {
                    txtUserID.Text = CAccessReg.CReadRegDBUserID().Trim();
                    txtPSW.Text = CAccessReg.CReadRegDBPwd().Trim();
                }
            }
            catch (Exception e2)
            {
            }
            txtServerName.Focus();

        }

        /// <summary>
        /// Because the button's DialogResult is Cancel, a modal caller also sees Cancel when the
        /// form closes.
        /// </summary>
        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// When the key value is 222, the handler shows the resource message and selects the whole
        /// server name. The next typed input then replaces the text.
        /// </summary>
        private void txtServerName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == 222)
            {
                MessageBox.Show(this, Common.GetResourceString("MES_OPTION_ERROR_CHAR"), Common.GetResourceString("MES_DBCONN_MAIN_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                txtServerName.Focus();
                txtServerName.SelectAll();
            }

        }

    }
}
