/*
 * Mirrors directory OUs and users into the print-management database, one entry of aDomain at a
 * time. Run pings the host, binds over LDAP or else WinNT, and counts entries to size the progress
 * bar. It then copies OUs and users into the shared TreeView as "OU=" and "CN=" nodes, with
 * account structs in Tag. ProcessDB reconciles that tree with T_DM_Group and T_DM_Account in one
 * transaction: rows loaded into sorted lists are marked through Flag_Do as they are matched, and
 * rows still at 0 are deleted. CancelProcess sets a flag that the per-node progress steps turn
 * into a CCancelException.
 */
using System;
using System.DirectoryServices;
using System.Data;
using System.Data.Odbc;
using System.Collections;
using System.Windows.Forms;
using System.ServiceProcess;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// クラス名:CGetUserInfoClass
	/// </summary>
	public class CGetUserInfoClass
	{
		/// <summary>
		/// Server kind is chosen by which binding succeeds in ReadDomainInfo. The int values travel
		/// as nDomainServerVersion and pick the traversal in CalculateProgressBarMaximum and
		/// SaveInfoToTree.
		/// </summary>
		enum DomainServerVersion
		{
			WindowsNT4Server = 0,
			Windows20002003 = 1
		};

		/// <summary>
		/// -1 means no ID has been handed out yet, so GetNewGroupID reads MAX(ID) from T_Group.
		/// ProcessDB resets it to -1 after every domain, so the next domain reads the table again
		/// instead of continuing an in-memory count.
		/// </summary>
		private int MaxGroupID = -1;//グループＩＤの最大値
		/// <summary>
		/// Same scheme for T_DM_Group IDs. AddGroup reads it right after AddDMGroup, while it still
		/// holds the ID of the DM group just inserted, to link that DM group to the new T_Group
		/// row.
		/// </summary>
		private int MaxDMGroupID = -1;//DMグループＩＤの最大値

		/// <summary>
		/// Sets the check state of the domain at the loop index in the form's list: Checked after a
		/// committed transfer, Indeterminate after a failure or cancellation.
		/// </summary>
		private VoidIntBoolDelegate SetCheckedListBox;
		private VoidStringDelegate SetLabel;

		/// <summary>
		/// Work tree rebuilt for each domain. "OU=" nodes are groups and "CN=" nodes are users
		/// carrying a STRUCT_DOMAIN_ACCOUNT in Tag; Run clears it at the end of every domain.
		/// </summary>
		private System.Windows.Forms.TreeView tvwTemp;//AD情報のリアルタイム表示
		/// <summary>
		/// CDomainInfo entries supplying AD name, IP, account and password; the loop index into
		/// this list is the index passed to SetCheckedListBox.
		/// </summary>
		private System.Collections.ArrayList aDomain;//AD一覧
		/// <summary>
		/// Snapshot of this AD's T_DM_Group rows ordered by Parent, as FindInDMGroup requires.
		/// Entries are value-type structs, so a changed entry must be stored back by index.
		/// </summary>
		private System.Collections.ArrayList aDMGroup;//AD情報と出力管理の比較リスト
		/// <summary>
		/// Snapshot of this AD's T_DM_Account rows ordered by Account, as FindInDMAccount requires;
		/// the same store-back-by-index rule applies.
		/// </summary>
		private System.Collections.ArrayList aDMAccount;//AD情報と出力管理の比較リスト
		/// <summary>
		/// One reader slot reused by every query in the class; each method closes it before another
		/// query replaces it.
		/// </summary>
		private System.Data.Odbc.OdbcDataReader dataReader;
		/// <summary>
		/// Report ID of the first group AddGroup creates or revives after ProcessGroup empties this
		/// field. ProcessGroup then passes it as the prefix of the new subtree when aligning
		/// sub-managers.
		/// </summary>
		private string strRootReportID;//最上位ランク

		private System.Windows.Forms.ProgressBar pgbGetUserInfo;//進捗状況バー
		/// <summary>
		/// Ceiling for the current phase. StepProgressBar stops advancing once Value reaches it, so
		/// a phase that takes more steps than were counted cannot use up the next phase's share.
		/// </summary>
		private int topValueOfProgressBar;
		/// <summary>
		/// Set by CancelProcess. It is read at the top of each domain, in ReadDomainInfo, and by
		/// CatchCancelException during every traversal.
		/// </summary>
		private bool bCancel;//情報取得をキャンセルしたか
		private VoidStringStringDelegate SetResult;
		/// <summary>
		/// Entries counted by CalculateProgressBarMaximum. The bar's Maximum becomes twice this
		/// value, which leaves one step per entry for building the tree and one for writing it.
		/// </summary>
		private long nNodesCount;//情報件数
		/// <summary>
		/// StepProgressBar calls since its last PerformStep; used only when the count is too large
		/// for one step per call.
		/// </summary>
		private int nProgressBarStep;
		/// <summary>
		/// Number of StepProgressBar calls per PerformStep in that large-count mode; 1 otherwise.
		/// </summary>
		private int nProgressBarAdd;
		/// <summary>
		/// Invoked once after the domain loop ends, whether it finished or left through a break.
		/// </summary>
		private VoidNonParameterDelegate NotifyEndProcess;


		/// <summary>
		/// Owner window for the message boxes raised through ErrorMessage and the direct MessageBox
		/// calls that pass it.
		/// </summary>
		private FrmGetUserInfo frmOwner;

		//<summary> コンストラクタ </summary>
		public CGetUserInfoClass(ref System.Windows.Forms.TreeView _tvwTemp,
			ref System.Windows.Forms.ProgressBar _pgbGetUserInfo,
			VoidStringStringDelegate _SetResult,
			VoidStringDelegate _SetLabel,
			VoidIntBoolDelegate _SetCheckedListBox,
			ref System.Collections.ArrayList _aDomain,
			VoidNonParameterDelegate _NotifyEndProcess,
			FrmGetUserInfo _frmOwner
			)
		{
			// Controls, list and callbacks are kept as references, so tree, bar and list changes
			// made during Run act directly on the form's objects.
			this.tvwTemp = _tvwTemp;
			this.pgbGetUserInfo = _pgbGetUserInfo;
			this.SetResult = _SetResult;
			this.SetLabel = _SetLabel;
			this.SetCheckedListBox = _SetCheckedListBox;
			this.aDomain = _aDomain;
			this.NotifyEndProcess = _NotifyEndProcess;
			this.frmOwner = _frmOwner;
		}
		
		/// <summary>
		/// メソッド名:Run
		/// </summary>
		public void Run()
		{
			// Start and end stamps are taken as text around the whole sync.
			string strRunStartTime = System.DateTime.Now.ToString();

			// Applies the bar style change before any step is drawn; CalculateProgressBarMaximum
			// repeats it for domains with more than 10000 entries.
			SetSmoothProgressBar();

			this.aDMGroup = new ArrayList();
			this.aDMAccount = new ArrayList();

			System.DirectoryServices.DirectoryEntry DirectoryEntry;
			bool bResult;
			// Shares of the bar's Maximum per phase: connecting 5%, reading the directory 70%,
			// writing the database 20%. The ceilings are cumulative; with a Maximum of 1000 they
			// are 50, then 750, then 950.
			System.Collections.ArrayList aPercent = new ArrayList();
			aPercent.Add(0.05);
			aPercent.Add(0.70);
			aPercent.Add(0.20);
			aPercent.Add(0.05);
			int nDomainServerVersion = -1;
			string strResult = string.Empty;
			string strAccount = string.Empty;
			int i = 0;

			bool bProcessed;
			bool bUserEnabled;
			bool bIsLoginFailed;
			string strEndTime;
			// ドメイン単位で取得
			for(i = 0;i < aDomain.Count;i++)
			{
				// Per-domain state. bProcessed marks a committed transfer, so a cancel that
				// arrives after success still lets this domain be reported.
				bProcessed = false;
				bIsLoginFailed = false;
				// AD name of the domain, used as the status prefix and as the key passed to
				// SetResult.
				strAccount = ((CDomainInfo)aDomain[i]).AD;

				// キャンセルボタンが押された場合、ループを抜ける
				if(bCancel)
				{
					// ドメインの図チェックを解除
					this.SetCheckedListBox((int)i, CheckState.Indeterminate);
					// Cancel between domains marks the current one Indeterminate and leaves the
					// rest untouched.
					break;
				}

				// The bar restarts for every domain. The first ceiling uses the Maximum left by
				// the previous domain, because counting for this one has not happened yet.
				this.pgbGetUserInfo.Value = 0;
				this.nProgressBarStep = 0;
				this.topValueOfProgressBar = (int)(this.pgbGetUserInfo.Maximum * (double)aPercent[0]);

				bResult = false;
				DirectoryEntry = null;
				strResult = strAccount + "に接続中．．．";
				this.SetLabel(strResult);
				// ドメインサーバ情報を読み込む
				bResult = this.ReadDomainInfo(ref DirectoryEntry, ((CDomainInfo)aDomain[i]), ref nDomainServerVersion, ref strResult);

				bUserEnabled = false;
				// On connection failure the reason from ReadDomainInfo is shown. It is then
				// replaced by a short status that SetResult records at the end of the iteration.
				if(!bResult)
				{
					ErrorMessage(strResult);
					strResult = strAccount + "への接続は失敗しました。";
					this.SetLabel(strResult);
					// ドメインの図チェックを解除
					this.SetCheckedListBox((int)i, CheckState.Indeterminate);
				}

				if(bResult)
				{
					strResult = "ユーザー情報取得中．．．";
					this.SetLabel(strResult);

					// Counting walks the directory once to size the bar. A failure here, including
					// a cancel, which CalculateProgressBarMaximum turns into false, ends the whole
					// domain loop through the break, not just this domain.
					if(!CalculateProgressBarMaximum(nDomainServerVersion, DirectoryEntry))
					{
						strResult = "ユーザー情報転送は失敗しました";
						this.SetLabel(strResult);
						this.pgbGetUserInfo.Value = this.pgbGetUserInfo.Maximum;
						MessageBox.Show(frmOwner, 
							"ユーザー情報転送は失敗しました",
							Common.GetResourceString("ERROR_MESSAGE_TITLE"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						this.SetResult(strAccount, strResult);
						// ドメインの図チェックを解除
						this.SetCheckedListBox((int)i, CheckState.Indeterminate);
						break;
					}
					// Reading the directory may fill the bar up to 75% of the Maximum just
					// computed.
					this.topValueOfProgressBar = (int)(this.pgbGetUserInfo.Maximum * ((double)aPercent[0] + (double)aPercent[1]));

					// SaveInfoToTree closes DirectoryEntry in its finally block, so the entry
					// cannot be read again after this call.
					if(this.SaveInfoToTree(ref DirectoryEntry, nDomainServerVersion,
						((CDomainInfo)aDomain[i]).AD))
					{
						// An LDAP domain with no qualifying OU yields an empty tree. In that case
						// users are read from the CN=Users container instead, which needs a new
						// binding because the first entry was closed.
						if(this.tvwTemp.Nodes.Count == 0)
						{

							if(nDomainServerVersion == (int)DomainServerVersion.Windows20002003)
							{
								DirectoryEntry = null;
								bIsLoginFailed = false;

								// Binds directly over LDAP, without the ping or the WinNT fallback
								// of ReadDomainInfo. If this bind fails, the tree stays empty and
								// the no-OU error below is shown.
								if(this.ConnectByLDAP(ref DirectoryEntry, ((CDomainInfo)aDomain[i]).IP, 
									((CDomainInfo)aDomain[i]).Account,
									((CDomainInfo)aDomain[i]).Password,
									ref strResult, ref bIsLoginFailed))
								{
									// The count is redone for the new root, so Maximum now covers
									// all of its children.
									if(!CalculateProgressBarMaximum(nDomainServerVersion, DirectoryEntry))
									{
										strResult = "ユーザー情報転送は失敗しました。";
										MessageBox.Show(frmOwner, 
											"ユーザー情報転送は失敗しました",
											Common.GetResourceString("ERROR_MESSAGE_TITLE"),
											MessageBoxButtons.OK,
											MessageBoxIcon.Error);
										this.SetLabel(strResult);
										this.pgbGetUserInfo.Value = this.pgbGetUserInfo.Maximum;
										this.SetResult(strAccount, strResult);
										// ドメインの図チェックを解除
										this.SetCheckedListBox((int)i, CheckState.Indeterminate);
										break;
									}
									this.topValueOfProgressBar = (int)(this.pgbGetUserInfo.Maximum * ((double)aPercent[0] + (double)aPercent[1]));
									// This adds an "OU=" root named after the AD before reading
									// any user, so after the call the tree is no longer empty
									// unless that first Add fails.
									this.SaveUsersInADWithoutOU(ref DirectoryEntry, ((CDomainInfo)aDomain[i]).AD);
								}
							}
						}
						strResult = "ユーザー情報転送中．．．";
						this.SetLabel(strResult);
						// The database phase may fill a further 20%, to 95% in total.
						this.topValueOfProgressBar += (int)(this.pgbGetUserInfo.Maximum * (double)aPercent[2]);

						if(this.tvwTemp.Nodes.Count > 0)
						{
							// ProcessDB commits or rolls back the whole domain as one unit. Only a
							// commit counts as processed and earns the Checked state.
							if(this.ProcessDB(((CDomainInfo)aDomain[i]).AD))
							{
								strResult = "ユーザー情報転送は完了しました。";
								bUserEnabled = true;
								bProcessed = true;
								this.SetLabel(strResult);
							}
							else
							{
								strResult = "ユーザー情報転送は失敗しました。";
								SetLabel(strResult);
							}
						}
						else
						{
							// Reached when the tree is still empty: no OU was found and no
							// fallback tree was built.
							string errmsg;

							errmsg = strAccount + " " + Common.GetResourceString("MES_SUBSET_ERROR_ORGANIZATION_UNIT_NO_EXISTS")
								+ " " + Common.GetResourceString("MES_USRMNG_ASKDEVELOPER");
							ErrorMessage(errmsg);
							strResult = "ユーザー情報転送は失敗しました。";
							SetLabel(strResult);
						}
					}
					else
					{
						// SaveInfoToTree returns false on any exception, including a cancel thrown
						// from StepProgressBar, so a cancel during reading also lands here before
						// the cancel check below.
						strResult = "ユーザー情報取得は失敗しました。";
						MessageBox.Show(frmOwner, 
							"ユーザー情報転送は失敗しました",
							Common.GetResourceString("ERROR_MESSAGE_TITLE"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
						SetLabel(strResult);
					}

				}

				// Cleanup runs on success and failure alike, so the next domain starts from empty
				// lists and an empty tree.
				this.pgbGetUserInfo.Value = this.pgbGetUserInfo.Maximum;
				this.aDMAccount.Clear();
				this.aDMGroup.Clear();
				this.tvwTemp.Nodes.Clear();

				// キャンセルボタンが押された場合、ループを抜ける
				if(bCancel)
				{
					// If nothing was committed, the loop ends here without SetResult or a
					// check-state change for this domain. After a commit, this domain is reported
					// normally and the loop stops at the cancel check at the top of the next
					// iteration.
					if(!bProcessed)
					{
						strResult = "ユーザー情報取得はキャンセルされました。";
						this.SetLabel(strResult);
						break;
					}
				}

				// Records the last status text for this domain, whichever branch produced it.
				this.SetResult(strAccount, strResult);

				if(true == bUserEnabled)
				{
					// ドメインの図チェックを入れる
					this.SetCheckedListBox((int)i, CheckState.Checked);
				}
				else
				{
					// ドメインの図チェックを解除
					this.SetCheckedListBox((int)i, CheckState.Indeterminate);
				}
			}

			// Notify FrmGetUserInfo To End
			if(this.NotifyEndProcess != null)
			{
				this.NotifyEndProcess();
			}

			// Releases the form's objects. aDomain is null from here on, so every Run needs a new
			// instance.
			this.tvwTemp = null;
			this.pgbGetUserInfo = null;
			this.SetResult = null;
			this.SetLabel = null;
			this.SetCheckedListBox = null;
			this.aDomain = null;
			this.NotifyEndProcess = null;

			strEndTime = System.DateTime.Now.ToString();
		}

		/// <summary>
		/// メソッド名:ConnectDomainServer
		/// ドメインにログインし、接続したルート情報を返す
		/// </summary>
		private bool ConnectDomainServer(ref System.DirectoryServices.DirectoryEntry directoryEntry, string strPath, string strAccount, string strPassword, ref string strResult, ref bool bIsLoginFailed)
		{
			// The DirectoryEntry constructor does not contact the server; reading Guid forces the
			// bind, so bad credentials or an unreachable host surface here as an exception.
			try
			{
				directoryEntry = new DirectoryEntry(strPath, strAccount,  strPassword);
				Guid g = directoryEntry.Guid;
				return true;
			}
			catch(CCancelException ce)
			{
				strResult = ce.Message;
				return false;
			}
			catch(System.Runtime.InteropServices.ExternalException e)
			{
				// Only this error code sets bIsLoginFailed, which makes ReadDomainInfo return at
				// once instead of retrying over WinNT.
				if(e.ErrorCode == -2147023570)
				{
					bIsLoginFailed = true;
				}

				// The message joins the exception text, a resource hint and the error code in hex;
				// for example, ErrorCode -1 prints as FFFFFFFF.
				strResult = e.Message + " "	+ Common.GetResourceString( "MES_USRMNG_ASKDEVELOPER")
					+ "\n" + Common.GetResourceString( "IDS_USRMNG_ERRORNO" ) + e.ErrorCode.ToString("X");
				return false;
			}
			catch(Exception e)
			{
				// Other exceptions give the message and hint without a code.
				strResult = e.Message + " " + Common.GetResourceString("MES_USRMNG_ASKDEVELOPER");
				return false;
			}
		}

		private bool ConnectByLDAP(ref System.DirectoryServices.DirectoryEntry directoryEntry, string strIP, string strAccount, string strPassword, ref string strResult, ref bool bIsLoginFailed)
		{
			return ConnectDomainServer(ref directoryEntry, "LDAP://" + strIP, strAccount, strPassword, ref strResult, ref bIsLoginFailed);
		}
		private bool ConnectByWinNT(ref System.DirectoryServices.DirectoryEntry directoryEntry, string strIP, string strAccount, string strPassword, ref string strResult, ref bool bIsLoginFailed)
		{
			return ConnectDomainServer(ref directoryEntry, "WinNT://" + strIP, strAccount, strPassword, ref strResult, ref bIsLoginFailed);
		}

		/// <summary>
		/// メソッド名:IsHostExists
		/// 対象機器のIPが存在するかを検索する
		/// </summary>
		private bool IsHostExists(string strAddress, ref string strResult)
		{
			// Returns false when the ping reports no answer or throws. ReadDomainInfo replaces
			// strResult with its own message whenever this returns false.
			bool bResult = false;
			string strErrorMsg;
			try
			{
				bResult = CPing.PingByIPAddress(strAddress);
			}
			catch(System.Runtime.InteropServices.ExternalException e)
			{
				strResult = e.Message + " "	+ Common.GetResourceString( "MES_USRMNG_ASKDEVELOPER")
					+ "\n" + Common.GetResourceString( "IDS_USRMNG_ERRORNO" ) + e.ErrorCode.ToString("X");
				return false;
			}
			catch(Exception e)
			{
				strErrorMsg = e.Message + " " + Common.GetResourceString("MES_USRMNG_ASKDEVELOPER");
				return false;
			}
			return bResult;
		}

		/// <summary>
		/// メソッド名:ReadDomainInfo
		/// ドメインにアクセスし、ルート情報とサーバの種類を返す
		/// </summary>
		private bool ReadDomainInfo(ref System.DirectoryServices.DirectoryEntry directoryEntry, CDomainInfo domain, ref int domainServerVersion, ref string strResult)
		{
			// キャンセルボタンが押された場合は読み込みを停止する
			if(bCancel)
			{
				// A cancel before connecting returns false and leaves strResult as the caller set
				// it.
				return false;
			}

			// IPアドレスが存在するかを確認
			if(!IsHostExists(domain.IP, ref strResult))
			{
				strResult = Common.GetResourceString("MES_USRMNG_ERROR_CAN_NOT_FIND_MACHINE") + " " + Common.GetResourceString("MES_USRMNG_ASKDEVELOPER");
				return false;
			}

			// LDAP is tried first and WinNT second. domainServerVersion is written only by a
			// successful bind and is left unchanged when both fail.
			bool bReceive = false;

			//------------- LDAPでアクセスを試行 -----------
			bool bIsLoginFailed = false;
			try
			{
				bReceive = ConnectByLDAP(ref directoryEntry, domain.IP, domain.Account, domain.Password, ref strResult, ref bIsLoginFailed);
				if(bReceive)
				{
					// DomainControllerと接続
					domainServerVersion = (int)DomainServerVersion.Windows20002003;
				}
				else
				{
					if(bIsLoginFailed)
					{
						// A rejected login ends the attempt here; only other LDAP failures fall
						// through to WinNT.
						return false;
					}
					// DomainControllerと接続できない場合は、WinNT://で接続 
					if(bCancel)
					{
						return false;
					}
					// WinNT://で接続
					bReceive = this.ConnectByWinNT(ref directoryEntry, domain.IP, domain.Account, domain.Password, ref strResult, ref bIsLoginFailed);
					if(bReceive)
					{
						// NT4.0サーバと接続
						domainServerVersion = (int)DomainServerVersion.WindowsNT4Server;
					}

				}
			}
			catch(CCancelException ce)
			{
				strResult = ce.Message;
				return false;
			}
			catch(System.Runtime.InteropServices.ExternalException e)
			{
				strResult = e.Message + " "	+ Common.GetResourceString( "MES_USRMNG_ASKDEVELOPER")
					+ "\n" + Common.GetResourceString( "IDS_USRMNG_ERRORNO" ) + e.ErrorCode.ToString("X");
				return false;
			}
			catch(Exception e)
			{
				strResult = e.Message + " " + Common.GetResourceString("MES_USRMNG_ASKDEVELOPER");
				return false;
			}
			// false when WinNT also failed; strResult then holds the WinNT error.
			return bReceive;
		}

		/// <summary>
		/// メソッド名:SaveInfoToTree
		/// </summary>
		private bool SaveInfoToTree(ref System.DirectoryServices.DirectoryEntry directoryEntry, int domainServerVersion, string strServerName)
		{
			// On LDAP servers, each root child of class organizationalUnit whose name does not
			// begin with "OU=Domain Controllers" becomes a root node through FillTree; users
			// outside OUs are not read here. On NT4 servers, one root "OU=<AD name>" receives a
			// "CN=" node for every child of class User. Any exception returns false and keeps the
			// nodes already added.
			bool bReturn = false;

			try
			{
				System.Windows.Forms.TreeNode node = null;

				// Windows2000/2003の場合
				if(domainServerVersion == (int)DomainServerVersion.Windows20002003)
				{
					foreach (System.DirectoryServices.DirectoryEntry entry in directoryEntry.Children)
					{
						// One step per root child, matching CountAD's count of root children.
						this.StepProgressBar();
						if(entry.SchemaClassName=="organizationalUnit" && !entry.Name.StartsWith("OU=Domain Controllers"))
							FillTree(entry, ref node);
					}
				}
				// NT4.０の場合
				else if(domainServerVersion == (int)DomainServerVersion.WindowsNT4Server)
				{
					// Quotes are doubled here, as in every name and property copied from the
					// directory. The later SQL puts this text in as it is, and
					// DeleteGroupAndAccount compares it with database values stored the same way.
					node = tvwTemp.Nodes.Add("OU=" + strServerName.Replace("'","''"));
					System.Windows.Forms.TreeNode CN = null;
					foreach (System.DirectoryServices.DirectoryEntry entry in directoryEntry.Children)
					{
						this.StepProgressBar();
						if(entry.SchemaClassName == "User")
						{
							// The node name falls back to the account name when FullName is empty;
							// FullName "" and Name "user01" give "CN=user01".
							if(entry.Properties["FullName"].Value.ToString() != string.Empty)
							{
								CN=node.Nodes.Add("CN=" + entry.Properties["FullName"].Value.ToString().Replace("'","''"));
							}
							else
							{
								CN=node.Nodes.Add("CN=" + entry.Name.Replace("'","''"));
							}
							// Filled field by field and boxed into Tag. Substring(3) drops the
							// "CN=" prefix, so UserName is the node text without it.
							STRUCT_DOMAIN_ACCOUNT account;
							account.UserName =  CN.Text.Substring(3);
							account.Account = entry.Name.Replace("'","''");
							// A missing Company or Department becomes an empty string.
							account.CompanyName = entry.Properties["Company"].Value==null?"":entry.Properties["Company"].Value.ToString().Replace("'","''");
							account.PostName = entry.Properties["Department"].Value==null?"":entry.Properties["Department"].Value.ToString().Replace("'","''");
							account.Domain = this.GetNTDomainByPath(entry.Path).ToString().Replace("'","''");
							CN.Tag = account;
						}
					}
				}

				bReturn = true;
			}
			catch
			{
				return false;
			}
			finally
			{
				// The root entry is closed on every exit, so a caller must bind again to read it a
				// second time.
				directoryEntry.Close();
			}

			return bReturn;
		}

		/// <summary>
		/// メソッド名:SaveUsersInADWithoutOU
		/// </summary>
		private bool SaveUsersInADWithoutOU(ref System.DirectoryServices.DirectoryEntry directoryEntry, string strServerName)
		{
			// One root "OU=<AD name>" receives a node for each child of the root's CN=Users
			// container whose class is user, in any case. Node text is the entry's own Name, such
			// as "CN=user01", so IsUser accepts it. Other root children only advance the bar.
			bool bReturn = false;

			try
			{
				System.Windows.Forms.TreeNode node = null;
				System.Windows.Forms.TreeNode UserNode = null;

				node = tvwTemp.Nodes.Add("OU=" + strServerName.Replace("'","''"));

				foreach( System.DirectoryServices.DirectoryEntry entry1 in directoryEntry.Children)
				{
					if(entry1.Name == "CN=Users")
					{
						foreach(System.DirectoryServices.DirectoryEntry entry2 in entry1.Children)
						{
							this.StepProgressBar();
							if(entry2.SchemaClassName.ToLower() == "user")
							{
								UserNode=node.Nodes.Add(entry2.Name.Replace("'","''"));
								STRUCT_DOMAIN_ACCOUNT account;
								account.UserName =  UserNode.Text.Substring(3);
								// The login name comes from sAMAccountName here, while the NT4
								// branch uses the entry name.
								account.Account = entry2.Properties["sAMAccountName"].Value.ToString().Replace("'","''");
								account.CompanyName = entry2.Properties["Company"].Value==null?"":entry2.Properties["Company"].Value.ToString().Replace("'","''");
								account.PostName = entry2.Properties["Department"].Value==null?"":entry2.Properties["Department"].Value.ToString().Replace("'","''");
								// The domain is rebuilt from the DC= parts of the entry's LDAP
								// path.
								account.Domain = this.GetDomainByPath(entry2.Path).ToString().Replace("'","''");
								UserNode.Tag = account;
							}
						}
					}
					else
					{
						this.StepProgressBar();
					}
				}
				directoryEntry.Close();
				bReturn = true;
			}
			catch
			{
				// The entry is closed on failure as well.
				directoryEntry.Close();
				return false;
			}

			return bReturn;
		}

		/// <summary>
		/// メソッド名:FillTree
		/// </summary>
		// ワークエリアにＡＤ情報の保存
		private void FillTree(System.DirectoryServices.DirectoryEntry directoryEntry, ref System.Windows.Forms.TreeNode parentNode)
		{
			// Copies one entry and its subtree. Only organizationalUnit and user entries (case
			// ignored) become nodes; any other class is skipped with everything under it. A null
			// parentNode adds a root in tvwTemp, otherwise a child of parentNode. The step comes
			// before the class test, so every visited entry advances the bar.
			this.StepProgressBar();
			if(directoryEntry.SchemaClassName.ToUpper()=="ORGANIZATIONALUNIT" || directoryEntry.SchemaClassName.ToUpper()=="USER")
			{
				System.Windows.Forms.TreeNode currNode=null;
				if(parentNode==null)
				{
					currNode = tvwTemp.Nodes.Add(directoryEntry.Name.Replace("'","''"));
				}
				else
				{
					currNode = parentNode.Nodes.Add(directoryEntry.Name.Replace("'","''"));
				}
				// Users are recognized by the "CN=" prefix of the entry name, and only those
				// receive an account struct in Tag.
				if(this.IsUser(directoryEntry.Name))
				{
					STRUCT_DOMAIN_ACCOUNT account;
					account.UserName =  currNode.Text.Substring(3);
					account.Account = directoryEntry.Properties["sAMAccountName"].Value.ToString().Replace("'","''");
					account.CompanyName = directoryEntry.Properties["Company"].Value==null?"":directoryEntry.Properties["Company"].Value.ToString().Replace("'","''");
					account.PostName = directoryEntry.Properties["Department"].Value==null?"":directoryEntry.Properties["Department"].Value.ToString().Replace("'","''");
					account.Domain = this.GetDomainByPath(directoryEntry.Path).ToString().Replace("'","''");
					currNode.Tag = account;
				}
				// Children are visited for users as well as for OUs.
				foreach (System.DirectoryServices.DirectoryEntry entry in directoryEntry.Children)
				{
					this.FillTree(entry, ref currNode);
				}
			}
		}

		/// <summary>
		/// メソッド名:ProcessDB
		/// </summary>
		private bool ProcessDB(string strAD)
		{
			// Reconciles one domain's tree with the database in a single transaction: load this
			// AD's DM rows, walk each root node, delete what was not matched, then commit. Any
			// exception, including a cancel from StepProgressBar, rolls everything back and
			// returns false after a message box.
			bool bResult = false;

			try
			{
				// トランザクション処理
				CAccessDB.BeginTransaction();

				// DB情報を配列に保存
				ReadDBtoArray(strAD);

				// 情報を比較し、グループとアカウントを追加・更新する
				System.Windows.Forms.TreeNode node;
				for(int i = 0;i < tvwTemp.Nodes.Count;i++)
				{
					node = tvwTemp.Nodes[i];
					// Roots are processed with parent DM group ID 0, the Parent value that
					// top-level DM groups are stored with.
					ProcessNodes(ref node,0, strAD);
				}

				// 不必要の情報は削除する
				this.DeleteGroupAndAccount(strAD);

				CAccessDB.Commit();
				bResult = true;
			}
			catch(CCancelException ce)
			{
				CAccessDB.Rollback();
				MessageBox.Show(ce.Message,
					Common.GetResourceString("ERROR_MESSAGE_TITLE"),
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Error);
				return false;
			}
			catch(System.Runtime.InteropServices.ExternalException e)
			{
				CAccessDB.Rollback();
				ErrorMessage(e.Message + " "	+ Common.GetResourceString( "MES_USRMNG_ASKDEVELOPER")
					+ "\n" + Common.GetResourceString( "IDS_USRMNG_ERRORNO" ) + e.ErrorCode.ToString("X"));
				return false;
			}
			catch(Exception e)
			{
				CAccessDB.Rollback();
				ErrorMessage(e.Message + " " + Common.GetResourceString("MES_USRMNG_ASKDEVELOPER"));
				return false;
			}
			finally
			{
				// Cached ID counters are dropped after every domain, committed or rolled back, so
				// the next allocation reads MAX(ID) again.
				MaxDMGroupID = -1;
				MaxGroupID = -1;
			}

			return bResult;
		}

		/// <summary>
		/// メソッド名:AddDMGroup
		/// </summary>
		private void AddDMGroup(ref System.Windows.Forms.TreeNode treeNode, int nParent, int nFlag_Do,
			string strAD, string strGroupName, ref int nNewDMGroupID)
		{
			// Inserts one T_DM_Group row with a newly allocated ID and returns that ID through
			// nNewDMGroupID. strGroupName comes from node text, whose quotes are already doubled.
			nNewDMGroupID = GetNewDMGroupID();
			string strSqlQuery;

			strSqlQuery = "INSERT T_DM_Group(ID, GroupName, Parent, AD, Flag_Do) " +
				"VALUES(" + nNewDMGroupID + ", " +
				"'" + strGroupName + "', " +
				nParent + ", " +
				"'" + strAD.Replace("'","''") + "', " +
				nFlag_Do + ")";

			CAccessDB.NonQuery(strSqlQuery);
		}

		/// <summary>
		/// メソッド名:AddGroup
		/// </summary>
		private void AddGroup(ref System.Windows.Forms.TreeNode treeNode, int nParentGroupID,
			string strAD, string strGroupName,
			ref string strMaxBrotherReportID, ref int nNewGroupID)
		{
			// First tries to revive a soft-deleted group (Flag_Del 1) with the same name ignoring
			// case, the same parent and the same AD. When that updates a row, the row's ReportID
			// and ID are read back into the ref parameters.
			string strSqlQuery;

			// 同じ名前で削除対象の行がないか検索する
			strSqlQuery = "UPDATE T_Group SET Flag_Del = 0, GroupName = '" + strGroupName + "'" +
				" WHERE Flag_Del = 1 AND UPPER(GroupName) = UPPER('" + strGroupName + "')" +
				" AND Parent = '" + nParentGroupID + "'" +
				" AND UPPER(AD) = UPPER('" + strAD.Replace("'","''") + "') ";

			if (CAccessDB.NonQuery(strSqlQuery) > 0)
			{
				strSqlQuery = "SELECT ReportID, ID FROM T_Group WHERE UPPER(GroupName) = UPPER('" + strGroupName + "')" +
					" AND Parent = '" + nParentGroupID + "' AND UPPER(AD) = UPPER('" + strAD.Replace("'","''") + "') ";
				this.dataReader = CAccessDB.QueryTable(strSqlQuery);
				if(this.dataReader.Read())
				{
					strMaxBrotherReportID = this.dataReader.GetString(0);
					nNewGroupID = this.dataReader.GetInt32(1);
				}

				this.dataReader.Close();
			}
			else
			{
				// 兄弟グループの最大レポートＩＤから新しいレポートＩＤを作成
				string strHeadReportID;
				string strTailReportID;
				int nValue;
				int nLoop;

				// Otherwise the new report ID is the sibling maximum with its last six digits
				// incremented. "001000002" splits into "001" and "000002"; 1000000 + 2 + 1 =
				// 1000003, and dropping the leading 1 gives "000003", so the result is
				// "001000003". Adding 10^6 first keeps the leading zeros.
				strHeadReportID = strMaxBrotherReportID.Substring(0, strMaxBrotherReportID.Length - 6);
				strTailReportID = strMaxBrotherReportID.Substring(strMaxBrotherReportID.Length - 6, 6);
				nValue = 1;
				for(nLoop = 0;nLoop < 6 ;nLoop++)
				{
					nValue *= 10;
				}
				nValue = nValue + int.Parse(strTailReportID) + 1;
				strTailReportID = nValue.ToString();
				strTailReportID = strTailReportID.Substring(1);
				strMaxBrotherReportID = strHeadReportID + strTailReportID;

				// Inserted with Type 2 and Flag_Del 0. strMaxBrotherReportID now holds this
				// group's report ID, so the next sibling continues from it.
				nNewGroupID = GetNewGroupID();
				strSqlQuery = "INSERT T_Group(ID, GroupName, Parent, Type, ReportID, AD, Flag_Del) " +
					"VALUES(" + nNewGroupID + ", " +
					"'" + strGroupName + "', " +
					nParentGroupID + ",  2, " +
					"'" + strMaxBrotherReportID + "', " +
					"'" + strAD.Replace("'","''") + "', " +
					"0)";
				CAccessDB.NonQuery(strSqlQuery);
			}

			// Keeps only the first report ID produced after ProcessGroup cleared the field, which
			// is the top of the subtree being added.
			if(this.strRootReportID == string.Empty)
			{
				this.strRootReportID = strMaxBrotherReportID;
			}

			// MaxDMGroupID still holds the ID that AddDMGroup allocated just before this call, so
			// this links that DM group to the new group. Calling AddGroup without a preceding
			// AddDMGroup would link a different DM group.
			CUserInfo.SaveGroupRelation(strAD, MaxDMGroupID, nNewGroupID);

			// グループ制限を保存
			CUserInfo.SaveGroupLimit(nParentGroupID, nNewGroupID);
			// ページ数記録を保存
			CUserInfo.SavePageGroupTrace(nParentGroupID, nNewGroupID);
			// プリンタ許可設定を保存
			CUserInfo.SaveGroupAllowPrinter(nParentGroupID, nNewGroupID);
			// プリンタ毎課金設定を保存
			CUserInfo.SaveGroupRyoutSetting(nParentGroupID, nNewGroupID);
			if(!this.dataReader.IsClosed)
			{
				this.dataReader.Close();
			}
		}

		/// <summary>
		/// メソッド名:AddGroupTree
		/// ＡＤのツリー情報をＤＢに保存
		/// </summary>
		private void AddGroupTree(bool bAddGroup, ref System.Windows.Forms.TreeNode treeNode,
			int nParent, int nDMParent, int nFlag_Do, string strAD,ref string _strMaxBrotherReportID)
		{
			// Writes a new subtree recursively. Each "OU=" node gets a T_DM_Group row with the
			// given Flag_Do and, when bAddGroup is true, a T_Group row. Each "CN=" node goes
			// through ProcessAccount under its DM parent. _strMaxBrotherReportID is shared by
			// reference among siblings, so each new sibling's report ID follows the previous one.
			this.StepProgressBar();

			// Node text without its three-character "OU=" prefix.
			string strGroupName = treeNode.Text.Substring(3, treeNode.Text.Length - 3);
			// グループの場合、DM_Groupに追加し、必要ならグループも追加する
			if(this.IsGroup(treeNode.Text))
			{
				int nDMGroup = 0;
				string strMaxBrotherReportID = "";
				// グループ
				AddDMGroup(ref treeNode, nDMParent, nFlag_Do, strAD, strGroupName, ref nDMGroup);
				// グループの場合、Groupのツリー構造を追加する
				int nNewGroup = 0;
				// Without bAddGroup, nNewGroup stays 0 and the report ID stays empty, so the
				// children get DM rows only.
				if(bAddGroup)
				{
					AddGroup(ref treeNode, nParent, strAD, strGroupName, ref _strMaxBrotherReportID, ref nNewGroup);
					strMaxBrotherReportID = _strMaxBrotherReportID;
				}

				// 下ランクのグループ、アカウントをチェック
				if(treeNode.FirstNode != null)
				{
					// 下ランクグループをチェック
					int nLoop;
					// Children number from this group's report ID plus six zeros. For "001000003"
					// the first child becomes "001000003000001" and the next "001000003000002".
					for(nLoop = 0;nLoop < 6;nLoop++)
					{
						strMaxBrotherReportID = strMaxBrotherReportID + "0";
					}
					System.Windows.Forms.TreeNode childrenNode = treeNode.FirstNode;
					while(childrenNode != null)
					{
						AddGroupTree(bAddGroup, ref childrenNode, nNewGroup, nDMGroup, nFlag_Do, strAD, ref strMaxBrotherReportID);
						childrenNode = childrenNode.NextNode;
					}
				}
			}
			// アカウントの場合、DM_Account + Accountをチェックする
			else if(this.IsUser(treeNode.Text))
			{
				// The account is placed under the DM group just created. ProcessAccount finds the
				// matching T_Group through the relation table and, for an account it has not seen,
				// inserts it with Flag_Do 1 or 2.
				STRUCT_DOMAIN_ACCOUNT tagAccount =(STRUCT_DOMAIN_ACCOUNT)treeNode.Tag;
				string strAccount = tagAccount.Account;
				string strDomain = tagAccount.Domain;
				ProcessAccount(nDMParent, tagAccount, strAD, false);
			}
		}

		/// <summary>
		/// メソッド名:AddAccount
		/// </summary>
		private void AddAccount(int nGroupID, string strAccount, string strDomain, string strUserName, string strCompany, string strPostName)
		{
			// Reuses a T_Account row with the same domain and account (case ignored) that is
			// soft-deleted or has Flag_Del 0 with GroupID 1, moving it to nGroupID with the new
			// details. Otherwise a row is inserted with Flag_Del 0 and Dtime_Update 1900/01/01.
			// All string arguments must arrive with quotes doubled. The per-account settings are
			// saved for nGroupID in both cases.
			string strSqlQuery;

			strSqlQuery = "UPDATE T_Account SET Flag_Del = 0, GroupID = " + nGroupID + "," +
				" CompanyName = '" + strCompany + "'," +
				" PostName = '" + strPostName + "'," +
				" [Name] = '" + strUserName + "', " +
				" Account = '" + strAccount + "', " +
				" Domain = '" + strDomain + "' " +
				" WHERE (Flag_Del = 1 OR (Flag_Del = 0 AND GroupID = 1))" +
				"AND UPPER(Domain) = UPPER('" + strDomain + "') " +
				"AND UPPER(Account) = UPPER('" + strAccount + "')";

			if(CAccessDB.NonQuery(strSqlQuery) <= 0)
			{
				strSqlQuery = "INSERT T_Account(GroupID, Account, Domain, Name, CompanyName, PostName, Flag_Del, Dtime_Update) " +
					"VALUES(" + nGroupID + ", " +
					"'" + strAccount + "', " +
					"'" + strDomain + "', " +
					"'" + strUserName + "'," +
					"'" + strCompany + "'," +
					"'" + strPostName + "'," +
					"0, '1900/01/01 00:00:00')";

				CAccessDB.NonQuery(strSqlQuery);
			}

			// アカウント制限を保存
			CUserInfo.SaveAccountLimit(nGroupID, strAccount, strDomain);
			// プリンタ毎課金設定を保存
			CUserInfo.SaveAccountRyoutSetting(nGroupID,strAccount,strDomain);
			// ページ数記録を保存
			CUserInfo.SaveAccountTrace(nGroupID,strAccount,strDomain);
			// プリンタ許可設定を保存
			CUserInfo.SaveAccountAllowPrinter(nGroupID, strAccount, strDomain);
		}

		/// <summary>
		/// Doubles quotes in account and user name itself but uses strDomain as given. Otherwise it
		/// follows the six-argument form, without company and department.
		/// </summary>
		private void AddAccount(int nGroupID, string strAccount, string strDomain, string strUserName)
		{
			string strSqlQuery;

			strSqlQuery = "UPDATE T_Account SET Flag_Del = 0, GroupID = " + nGroupID + "," +
				" [Name] = '" + strUserName.Replace("'","''") + "', " +
				" Account = '" + strAccount.Replace("'","''") + "', " +
				" Domain = '" + strDomain + "' " +
				" WHERE (Flag_Del = 1 OR (Flag_Del = 0 AND GroupID = 1))" +
				"AND UPPER(Domain) = UPPER('" + strDomain + "') " +
				"AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";

			if(CAccessDB.NonQuery(strSqlQuery) <= 0)
			{
				strSqlQuery = "INSERT T_Account(GroupID, Account, Domain, Name,  Flag_Del, Dtime_Update) " +
					"VALUES(" + nGroupID + ", " +
					"'" + strAccount.Replace("'","''") + "', " +
					"'" + strDomain + "', " +
					"'" + strUserName.Replace("'","''") + "'," +
					"0, '1900/01/01 00:00:00')";

				CAccessDB.NonQuery(strSqlQuery);
			}

			// アカウント制限を保存
			CUserInfo.SaveAccountLimit(nGroupID, strAccount, strDomain);
			// プリンタ毎課金設定を保存
			CUserInfo.SaveAccountRyoutSetting(nGroupID,strAccount,strDomain);
			// ページ数記録を保存
			CUserInfo.SaveAccountTrace(nGroupID,strAccount,strDomain);
			// プリンタ許可設定を保存
			CUserInfo.SaveAccountAllowPrinter(nGroupID, strAccount, strDomain);
		}

		/// <summary>
		/// メソッド名:AddDMAccount
		/// </summary>
		private void AddDMAccount(int nDMGroupID, string strAccount, string strDomain, string strUserName, int nFlag_Do)
		{
			// Inserts a T_DM_Account row without checking for an existing one; both ProcessAccount
			// overloads call it only when FindInDMAccount found no match. Flag_Do 1 marks an
			// account whose DM group has a T_Group, and 2 one without.
			string strSqlQuery;

			strSqlQuery = "INSERT T_DM_Account(GroupID, Account, Domain, Name, Flag_Do) " +
				"VALUES(" + nDMGroupID + ", " +
				"'" + strAccount.Replace("'","''") + "', " +
				"'" + strDomain + "', " +
				"'" + strUserName.Replace("'","''") + "'," +
				nFlag_Do + ")";
			CAccessDB.NonQuery(strSqlQuery);
		}

		/// <summary>
		/// Same insert with company and department. Here every string is taken as given, so it must
		/// arrive pre-quoted, as tree-derived values do.
		/// </summary>
		private void AddDMAccount(int nDMGroupID, string strAccount, string strDomain, string strUserName, string strCompany, string strPostName, int nFlag_Do)
		{
			string strSqlQuery;

			strSqlQuery = "INSERT T_DM_Account(GroupID, Account, Domain, Name, CompanyName, PostName, Flag_Do) " +
				"VALUES(" + nDMGroupID + ", " +
				"'" + strAccount + "', " +
				"'" + strDomain + "', " +
				"'" + strUserName + "'," +
				"'" + strCompany + "'," +
				"'" + strPostName + "'," +
				nFlag_Do + ")";
			CAccessDB.NonQuery(strSqlQuery);
		}

		/// <summary>
		/// メソッド名:DeleteGroupAndAccount
		/// </summary>
		private void DeleteGroupAndAccount(string strAD)
		{
			// The in-memory Flag_Do values, raised to 3 or 4 for matched rows, are first written
			// back to the DM tables. Rows still at 0 then lose their dependent rows and their
			// T_Account or T_Group rows, and are finally deleted. Each half runs only when an
			// in-memory entry is still 0, because rows matched by the walk keep the 0 that
			// ReadDBtoArray stored until they are written back.
			bool bNeedDG = false;
			bool bNeedDA = false;
			int nLoop;
			string strSqlQuery;

			// Flag_Doが０のグループが存在するか
			for(nLoop = 0;nLoop < aDMGroup.Count;nLoop++)
			{
				if(((STRUCT_DM_GROUP)aDMGroup[nLoop]).Flag_Do == 0)
				{
					bNeedDG = true;
					break;
				}
			}
			// 存在する場合、DM_Groupを更新
			STRUCT_DM_GROUP sDM_G;
			if(bNeedDG)
			{
				for(nLoop = 0;nLoop < aDMGroup.Count;nLoop++)
				{
					sDM_G = (STRUCT_DM_GROUP)aDMGroup[nLoop];
					if(sDM_G.Flag_Do > 0)
					{
						// Group flags are written back by DM ID.
						strSqlQuery = "UPDATE T_DM_Group SET Flag_Do = " + sDM_G.Flag_Do +
							" WHERE ID = " + sDM_G.GroupID;
						CAccessDB.NonQuery(strSqlQuery);
					}
				}
			}

			// Flag_Doが０のアカウントが存在するか
			for(nLoop = 0;nLoop < aDMAccount.Count;nLoop++)
			{
				if(((STRUCT_DM_ACCOUNT)aDMAccount[nLoop]).Flag_Do == 0)
				{
					bNeedDA = true;
					break;
				}
			}
			// 存在する場合、DM_Accountを更新
			STRUCT_DM_ACCOUNT sDM_A;
			if(bNeedDA)
			{
				for(nLoop = 0;nLoop < aDMAccount.Count;nLoop++)
				{
					sDM_A = (STRUCT_DM_ACCOUNT)aDMAccount[nLoop];
					if(sDM_A.Flag_Do > 0)
					{
						// Account flags are written back by account name (case ignored) across
						// every DM account in this AD's groups; the domain column is not part of
						// the match.
						strSqlQuery = "UPDATE T_DM_Account SET Flag_Do = " + sDM_A.Flag_Do +
							" FROM T_DM_Account " +
							"INNER JOIN T_DM_Group " +
							" ON T_DM_Account.GroupID = T_DM_Group.ID " +
							"WHERE UPPER(T_DM_Account.Account) = UPPER('" + sDM_A.Account + "') " +
							"AND UPPER(T_DM_Group.AD) = UPPER('" + strAD.Replace("'","''") + "')";
						CAccessDB.NonQuery(strSqlQuery);
					}
				}
			}

			// 存在していないアカウントを削除
			if(bNeedDA)
			{
				// ---------------- 削除対象になったアカウントのレコードを削除 ---------------------------------

				// ユーザ制限(other)より削除
				strSqlQuery  = "DELETE T_LimitOther "
					+ "FROM T_LimitOther "
					+ "INNER JOIN T_DM_Account "
					+ "ON T_LimitOther.Account = T_DM_Account.Account "
					+ "AND T_LimitOther.Domain = T_DM_Account.Domain "
					+ " WHERE T_DM_Account.Flag_Do = 0";
				// Each dependent table is cleared by joining on Account and Domain to DM accounts
				// still at 0. Other ADs' DM accounts were set to 1 by ReadDBtoArray, so only this
				// AD's unmatched accounts qualify.
				CAccessDB.NonQuery(strSqlQuery);
				// ユーザ制限より削除
				strSqlQuery  = "DELETE T_Limit "
					+ "FROM T_Limit "
					+ "INNER JOIN T_DM_Account "
					+ "ON T_Limit.Account = T_DM_Account.Account "
					+ "AND T_Limit.Domain = T_DM_Account.Domain "
					+ " WHERE T_DM_Account.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);
				// ページトレースより削除
				strSqlQuery  = "DELETE T_PageTrace "
					+ "FROM T_PageTrace "
					+ "INNER JOIN T_DM_Account "
					+ "ON T_PageTrace.Account = T_DM_Account.Account "
					+ "AND T_PageTrace.Domain = T_DM_Account.Domain "
					+ " WHERE T_DM_Account.Flag_Do = 0";
				// The page-trace delete is logged through CAccessReg.CLogOut before it runs.
				CAccessReg.CLogOut("FrmGetUserInfo::DeleteGroupAndAccount " + strSqlQuery);
				CAccessDB.NonQuery(strSqlQuery);

				// プリンタ許可設定
				strSqlQuery  = "DELETE T_AllowPrinter "
					+ "FROM T_AllowPrinter "
					+ "INNER JOIN T_DM_Account "
					+ "ON T_AllowPrinter.Account = T_DM_Account.Account "
					+ "AND T_AllowPrinter.Domain = T_DM_Account.Domain "
					+ " WHERE T_DM_Account.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);
				strSqlQuery  = "DELETE T_AllowPrinterSub "
					+ "FROM T_AllowPrinterSub "
					+ "INNER JOIN T_DM_Account "
					+ "ON T_AllowPrinterSub.Account = T_DM_Account.Account "
					+ "AND T_AllowPrinterSub.Domain = T_DM_Account.Domain "
					+ " WHERE T_DM_Account.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);

				// プリンタ毎課金設定
				strSqlQuery  = "DELETE T_RyoutSetting "
					+ "FROM T_RyoutSetting "
					+ "INNER JOIN T_DM_Account "
					+ "ON T_RyoutSetting.Account = T_DM_Account.Account "
					+ "AND T_RyoutSetting.Domain = T_DM_Account.Domain "
					+ " WHERE T_DM_Account.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);

				// 文書集計
				strSqlQuery  = "DELETE T_DocumentSet "
					+ "FROM T_DocumentSet "
					+ "INNER JOIN T_DM_Account "
					+ "ON T_DocumentSet.Account = T_DM_Account.Account "
					+ "AND T_DocumentSet.Domain = T_DM_Account.Domain "
					+ " WHERE T_DM_Account.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);

				// Flag_Delを１に更新
				strSqlQuery = "UPDATE T_Account SET Flag_Del = 1 "
					+ "FROM T_Account "
					+ "INNER JOIN T_DM_Account "
					+ "ON T_Account.Account = T_DM_Account.Account "
					+ " AND T_Account.Domain = T_DM_Account.Domain "
					+ " WHERE T_DM_Account.Flag_Do = 0";
				// Unmatched accounts are soft-deleted first. The next statement then removes every
				// T_Account row with Flag_Del 1, including rows that were already soft-deleted.
				CAccessDB.NonQuery(strSqlQuery);

				// Flag_Delが１のアカウントを削除
				strSqlQuery = "DELETE " +
					"FROM T_Account " +
					"WHERE T_Account.Flag_Del = 1 ";
				CAccessDB.NonQuery(strSqlQuery);

				// T_DM_ACCOUNTから削除
				strSqlQuery = "DELETE FROM T_DM_Account WHERE Flag_Do = 0";
				// The DM account rows go last, because the joins above need them.
				CAccessDB.NonQuery(strSqlQuery);
			}

			// 存在していないグループを削除
			if(bNeedDG)
			{
				// ---------------- 削除対象になったグループのレコードを削除 ---------------------------------

				// グループ制限より削除
				strSqlQuery  = "DELETE T_GroupLimitOther "
					+ "FROM T_GroupLimitOther "
					+ "INNER JOIN T_Group_Relation "
					+ "ON T_GroupLimitOther.id = T_Group_Relation.new_id "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_Group_Relation.id = T_DM_Group.id "
					+ " WHERE T_DM_Group.Flag_Do = 0";
				// Group settings are reached through T_Group_Relation: the DM group ID maps to
				// new_id, which is the group ID in the settings tables.
				CAccessDB.NonQuery(strSqlQuery);
				strSqlQuery  = "DELETE T_GroupLimit "
					+ "FROM T_GroupLimit "
					+ "INNER JOIN T_Group_Relation "
					+ "ON T_GroupLimit.id = T_Group_Relation.new_id "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_Group_Relation.id = T_DM_Group.id "
					+ " WHERE T_DM_Group.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);

				// グループページトレースから削除
				strSqlQuery  = "DELETE T_PageGroupTrace "
					+ "FROM T_PageGroupTrace "
					+ "INNER JOIN T_Group_Relation "
					+ "ON T_PageGroupTrace.GroupID = T_Group_Relation.new_id "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_Group_Relation.id = T_DM_Group.id "
					+ " WHERE T_DM_Group.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);

				// グループプリンタ許可設定
				strSqlQuery  = "DELETE T_GroupAllowPrinter "
					+ "FROM T_GroupAllowPrinter "
					+ "INNER JOIN T_Group_Relation "
					+ "ON T_GroupAllowPrinter.GroupID = T_Group_Relation.new_id "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_Group_Relation.id = T_DM_Group.id "
					+ " WHERE T_DM_Group.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);

				strSqlQuery  = "DELETE T_GroupAllowPrinterSub "
					+ "FROM T_GroupAllowPrinterSub "
					+ "INNER JOIN T_Group_Relation "
					+ "ON T_GroupAllowPrinterSub.GroupID = T_Group_Relation.new_id "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_Group_Relation.id = T_DM_Group.id "
					+ " WHERE T_DM_Group.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);

				// グループプリンタ毎課金設定
				strSqlQuery  = "DELETE T_GroupRyoutSetting "
					+ "FROM T_GroupRyoutSetting "
					+ "INNER JOIN T_Group_Relation "
					+ "ON T_GroupRyoutSetting.GroupID = T_Group_Relation.new_id "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_Group_Relation.id = T_DM_Group.id "
					+ " WHERE T_DM_Group.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);

				// グループ文書集計
				strSqlQuery  = "DELETE T_GroupDocumentSet "
					+ "FROM T_GroupDocumentSet "
					+ "INNER JOIN T_Group_Relation "
					+ "ON T_GroupDocumentSet.GroupID = T_Group_Relation.new_id "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_Group_Relation.id = T_DM_Group.id "
					+ " WHERE T_DM_Group.Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);

				// Flag_Delを１に更新
				strSqlQuery = "UPDATE T_Group SET Flag_Del = 1 "
					+ "FROM T_Group "
					+ "INNER JOIN T_Group_Relation "
					+ "ON T_Group.id = T_Group_Relation.new_id "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_Group_Relation.id = T_DM_Group.id "
					+ " WHERE T_DM_Group.Flag_Do = 0 ";
				// Unmatched groups are soft-deleted in T_Group before the stored procedure runs.
				CAccessDB.NonQuery(strSqlQuery);

				// 最上位グループ単位でグループとアカウントを削除
				{
					// Top-level DM groups of this AD (Parent 0) are mapped to their group IDs, and
					// the procedure runs once per group. The query does not filter on Flag_Do, so
					// matched top-level groups are passed as well.
					string strAD2 = strAD.Replace("'","''");

					string strAccountGroups = "SELECT "
						+ " new_id "
						+ " FROM T_Group_Relation "
						+ " WHERE id IN (SELECT id FROM T_DM_GROUP "
						+ " WHERE parent = 0 AND AD= '" + strAD2 + "')";
					DataSet	dataset = CAccessDB.Fill(strAccountGroups);

					// Without a DataSet the method ends here, leaving the relation rows and the
					// unmatched DM groups in place.
					if (dataset == null) return;
					string strReturn;

					for(int index = 0; index < dataset.Tables[0].Rows.Count; index++)
					{
						// 削除対象になったグループのレコードを削除
						strReturn = "";
						OdbcCommand cmdStoredProc;
						cmdStoredProc = CAccessDB.connection.CreateCommand();
						// Uses the shared connection and is enlisted in the open transaction, so
						// ProcessDB's commit or rollback covers its work too.
						cmdStoredProc.CommandType = CommandType.StoredProcedure;

						// パラメータ設定(InputValue)
						cmdStoredProc.Parameters.Add("@nGroupid", OdbcType.Int).Value = Int32.Parse(dataset.Tables[0].Rows[index]["new_id"].ToString());

						// パラメータ設定(OutputValue)
						OdbcParameter prmStoredRetVal = new OdbcParameter("@strReturn", OdbcType.VarChar, 100);
						// The parameters bind to the two "?" markers by position, so the group ID
						// must be added before this one.
						prmStoredRetVal.Value = "";
						cmdStoredProc.Parameters.Add(prmStoredRetVal);

						//トランザクション追加
						cmdStoredProc.Transaction = CAccessDB.myTransaction;

						// 処理の開始
						cmdStoredProc.CommandText = "{ call prdDeleteGroup_UserUpd(?,?) }";
						// Allows 600 seconds per call.
						cmdStoredProc.CommandTimeout = 600;
						try
						{
							// A failing call is reported in a message box, and the loop continues
							// with the next group.
							cmdStoredProc.ExecuteNonQuery();
						}
						catch(Exception es)
						{
							// エラー発生
							MessageBox.Show(es.Message + Common.GetResourceString("MES_DBCONN_ASKDEVELOPER"),
								TORTELIO.PrintBarrier.comm.Common.GetResourceString("ERROR_MESSAGE_TITLE"),
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
						}

						// 処理の終了
						strReturn = prmStoredRetVal.Value.ToString();

						// A non-empty return string ends the method at once, skipping the
						// remaining groups, the relation cleanup and the DM group delete.
						if (!strReturn.Equals("")) return;
					}
					strSqlQuery = "DELETE T_Group_Relation "
						+ "FROM T_Group_Relation "
						+ "INNER JOIN T_DM_Group "
						+ "ON T_Group_Relation.ID = T_DM_Group.ID "
						+ " WHERE T_DM_Group.Flag_Do = 0";
					// Removes relation rows of unmatched DM groups; the DM groups themselves go
					// last.
					CAccessDB.NonQuery(strSqlQuery);
				}

				// DM_Groupから削除
				strSqlQuery = "DELETE FROM T_DM_Group WHERE Flag_Do = 0";
				CAccessDB.NonQuery(strSqlQuery);
			}
		}

		/// <summary>
		/// メソッド名:ReadDBtoArray
		/// DMグループとDMアカウントの情報を配列に読み込む
		/// </summary>
		private void ReadDBtoArray(string strAD)
		{
			// DM rows of every other AD are set to Flag_Do 1, so the deletes in
			// DeleteGroupAndAccount cannot reach them. This AD's rows are set to 0, meaning "not
			// yet seen". The two queries then load this AD's groups ordered by Parent and accounts
			// ordered by Account, the orders the binary searches depend on. Text columns are
			// stored with quotes doubled, so they compare equal to node text.
			try
			{
				string strSqlQuery;
				// 他のADのDMグループはFlag_Doを１にする
				strSqlQuery = "UPDATE T_DM_Group SET Flag_Do = 1 "
					+ " WHERE UPPER(AD) != UPPER('" + strAD.Replace("'","''") + "')";
				CAccessDB.NonQuery(strSqlQuery);
				// 他のADのDMアカウントはFlag_Doを１にする
				strSqlQuery = "UPDATE T_DM_Account SET Flag_Do = 1 "
					+ "FROM T_DM_Account "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_DM_Account.GroupID = T_DM_Group.ID "
					+ "WHERE UPPER(T_DM_Group.AD) != UPPER('" + strAD.Replace("'","''") + "')";
				CAccessDB.NonQuery(strSqlQuery);

				// 対象ADのDMグループはFlag_Doを０にする
				strSqlQuery = "UPDATE T_DM_Group SET Flag_Do = 0 "
					+ " WHERE UPPER(AD) = UPPER('" + strAD.Replace("'","''") + "')";
				CAccessDB.NonQuery(strSqlQuery);
				// 対象ADのDMアカウントはFlag_Doを０にする
				strSqlQuery = "UPDATE T_DM_Account SET Flag_Do = 0 "
					+ "FROM T_DM_Account "
					+ "INNER JOIN T_DM_Group "
					+ "ON T_DM_Account.GroupID = T_DM_Group.ID "
					+ "WHERE UPPER(T_DM_Group.AD) = UPPER('" + strAD.Replace("'","''") + "')";
				CAccessDB.NonQuery(strSqlQuery);

				strSqlQuery = "SELECT T_DM_Group.ID AS GroupID, "
					+ "T_DM_Group.GroupName, "
					+ "T_DM_Group.Parent, "
					+ "T_Group_Relation.New_ID "
					+ "FROM T_DM_Group LEFT OUTER JOIN T_Group_Relation "
					+ "ON T_DM_Group.ID = T_Group_Relation.ID "
					+ "WHERE UPPER(T_DM_Group.AD) = UPPER('" + strAD.Replace("'","''") + "') "
					+ "ORDER BY T_DM_Group.Parent";
				this.dataReader = CAccessDB.QueryTable(strSqlQuery);

				STRUCT_DM_GROUP sDM_Group;
				while(this.dataReader.Read())
				{
					sDM_Group.GroupID = this.dataReader.GetInt32(0);
					sDM_Group.GroupName = this.dataReader.GetString(1).Replace("'","''");
					sDM_Group.Parent = this.dataReader.GetInt32(2);
					// The outer join keeps DM groups without a relation row; those get New_ID 0,
					// which ProcessGroup reads as "no T_Group to rename".
					if(this.dataReader.IsDBNull(3))
					{
						sDM_Group.New_ID = 0;
					}
					else
					{
						sDM_Group.New_ID = this.dataReader.GetInt32(3);
					}
					sDM_Group.Flag_Do = 0;

					this.aDMGroup.Add(sDM_Group);
				}
				dataReader.Close();

				strSqlQuery = "SELECT T_DM_Account.GroupID, "
					+ "T_DM_Account.Account, "
					+ "T_DM_Account.[Name] AS Username, T_DM_Account.CompanyName,T_DM_Account.PostName, "
					+ "T_DM_Account.Domain "
					+ "FROM T_DM_Account INNER JOIN T_DM_Group ON T_DM_Account.GroupID = T_DM_Group.ID "
					+ "WHERE UPPER(T_DM_Group.AD) = UPPER('" + strAD.Replace("'","''") + "') "
					+ " ORDER BY T_DM_Account.Account ";
				this.dataReader = CAccessDB.QueryTable(strSqlQuery);

				STRUCT_DM_ACCOUNT sDM_Account;
				while(this.dataReader.Read())
				{
					sDM_Account.GroupID = this.dataReader.GetInt32(0);
					sDM_Account.Account = this.dataReader.GetString(1).Replace("'","''");
					// A null user name becomes an empty string.
					if(this.dataReader.IsDBNull(2))
					{
						sDM_Account.Username = "";
					}
					else
					{
						sDM_Account.Username = this.dataReader.GetString(2).Replace("'","''");
					}
					sDM_Account.CompanyName = this.dataReader.GetString(3).Replace("'","''");
					sDM_Account.PostName = this.dataReader.GetString(4).Replace("'","''");
					sDM_Account.Flag_Do = 0;
					sDM_Account.Domain = this.dataReader.GetString(5).Replace("'","''");
					this.aDMAccount.Add(sDM_Account);
				}
				dataReader.Close();
			}
			catch(Exception e)
			{
				// Errors go back to ProcessDB, which rolls back.
				throw e;
			}
			finally
			{
				if(!this.dataReader.IsClosed)
				{
					this.dataReader.Close();
				}
			}
			return;
		}

		/// <summary>
		/// メソッド名:ProcessNodes
		/// ＤＢとのチェック
		/// </summary>
		private void ProcessNodes(ref System.Windows.Forms.TreeNode treeNode, int nParentDMGroupID, string strAD)
		{
			// Handles a node under an existing DM group. A group found in aDMGroup is descended
			// into with its own DM ID. A group not found is written with its whole subtree by
			// ProcessGroup through AddGroupTree, which returns -1, so it is not walked again.
			// Users go to ProcessAccount with their Tag struct, and nodes with neither prefix are
			// ignored.
			this.StepProgressBar();
			string strGroupName = string.Empty;
			string strUserName = string.Empty;
			string strAccount= string.Empty;
			string strDomain = string.Empty;

			// グループの場合
			if(this.IsGroup(treeNode.Text))
			{
				strGroupName = treeNode.Text.Substring(3, treeNode.Text.Length - 3);
				// DM_Groupをチェックし、存在する場合はDMグループＩＤを返す
				int nResult = ProcessGroup(strGroupName, nParentDMGroupID, ref treeNode, strAD);
				// nResult is positive only for a group that was already in aDMGroup.
				if(nResult > 0)
				{
					// 下位ノードをチェックする
					System.Windows.Forms.TreeNode childrenNode = treeNode.FirstNode;
					while(childrenNode != null)
					{
						ProcessNodes(ref childrenNode, nResult, strAD);
						childrenNode = childrenNode.NextNode;
					}
				}
			}
			// ユーザの場合
			else if(this.IsUser(treeNode.Text))
			{
				strUserName = treeNode.Text.Substring(3, treeNode.Text.Length - 3);
				STRUCT_DOMAIN_ACCOUNT tagAccount =(STRUCT_DOMAIN_ACCOUNT)treeNode.Tag;
				strAccount = tagAccount.Account;
				strDomain = tagAccount.Domain;
				ProcessAccount(nParentDMGroupID, tagAccount, strAD, true);
			}
		}

		/// <summary>
		/// メソッド名:ProcessGroup
		/// DMグループに情報の検索(親グループＩＤが同一かをチェック)
		/// いる場合、DM_Groupを更新し、IDを返す
		/// いない場合、情報をDM_Groupに保存する
		/// </summary>
		private int ProcessGroup(string strGroupName, int nParentDMGroupID, ref System.Windows.Forms.TreeNode treeNode, string strAD)
		{
			// Looks the name up among DM groups with the same parent, case ignored. A found group
			// gets Flag_Do 3 if its parent DM group maps to a T_Group and 4 otherwise. A name
			// difference is written to T_DM_Group and, through New_ID, to T_Group. A missing group
			// is added as a subtree. Returns the existing DM ID, or -1 for a new group.
			string strSqlQuery;
			int nResult = -1;
			int nName = -1;
			nName = FindInDMGroup(strGroupName, nParentDMGroupID);
			// treeNodeの親ノードDMグループＩＤより、グループＩＤを検索する
			int nParentGroupID = CUserInfo.FindInGroupRelation(nParentDMGroupID, strAD);
			if(nName >= 0)
			{
				// 既に存在する場合
				STRUCT_DM_GROUP sDM_Group = (STRUCT_DM_GROUP)aDMGroup[nName];
				nResult = sDM_Group.GroupID;
				if(nParentGroupID > 0)
				{
					sDM_Group.Flag_Do = 3;
				}
				else
				{
					sDM_Group.Flag_Do = 4;
				}
				// 名前が変わった場合
				if(sDM_Group.GroupName != strGroupName)
				{
					strSqlQuery = "UPDATE T_DM_Group SET GroupName = '" + strGroupName + "'" +
						" WHERE ID = " + sDM_Group.GroupID;
					CAccessDB.NonQuery(strSqlQuery);
					if(sDM_Group.New_ID > 0)
					{
						strSqlQuery = "UPDATE T_Group SET GroupName = '" + strGroupName + "' WHERE ID = " + sDM_Group.New_ID;
						CAccessDB.NonQuery(strSqlQuery);
					}
					sDM_Group.GroupName = strGroupName;
				}
				// The struct copy is stored back, so DeleteGroupAndAccount sees the new flag.
				aDMGroup[nName] = sDM_Group;
			}
			// 存在しない場合、新規に追加
			else
			{
				string strMaxBrotherReportID = "";
				if(nParentGroupID >0)
				{
					// New sibling report IDs continue from the parent's largest child report ID,
					// or from the parent's own report ID plus six zeros when it has no children
					// yet.
					strMaxBrotherReportID = GetMaxBrotherReportID(nParentGroupID);
					this.strRootReportID = string.Empty;
					// Groups created with T_Group rows get Flag_Do 1. strRootReportID is cleared
					// just before, so the first AddGroup records the subtree's top report ID for
					// the sub-manager copy that follows.
					AddGroupTree(true, ref treeNode, nParentGroupID, nParentDMGroupID, 1, strAD, ref strMaxBrotherReportID);
					// 子グループのサブマネージャを親グループにそろえる
					CUserInfo.SaveChildrenGroupSubManager(nParentGroupID, this.strRootReportID);
				}
				else
				{
					// Flag_Do 2 and no T_Group rows; the -1 parent group is not passed on, because
					// AddGroup is skipped when bAddGroup is false.
					AddGroupTree(false, ref treeNode, -1, nParentDMGroupID, 2, strAD, ref strMaxBrotherReportID);
				}
			}
			return nResult;
		}

		/// <summary>
		/// メソッド名:ProcessAccount
		/// DMアカウントの情報より、検索(アカウント、ドメインで検索する)
		/// いる場合、DM_Accountを更新する
		/// いない場合、情報をDM_Accountに保存する
		/// </summary>
		private void ProcessAccount(int nDMGroupID, string strAccount, string strDomain, string strUserName, string strAD, bool bCallByProcessNodes)
		{
			// Reconciles one account found by account name and domain, comparing only its DM group
			// and user name; otherwise it follows the same steps as the struct overload below.
			string strSqlQuery;

			int nName = -1;
			nName = FindInDMAccount(strAccount, strDomain);
			int nGroupID = CUserInfo.FindInGroupRelation(nDMGroupID, strAD);

			// ユーザが存在するかチェック あるならば、Updateする
			if(nName >= 0)
			{
				STRUCT_DM_ACCOUNT sDM_Account = (STRUCT_DM_ACCOUNT)aDMAccount[nName];

				// The DM row is rewritten only when the group or the name changed.
				if(sDM_Account.GroupID != nDMGroupID || sDM_Account.Username != strUserName)
				{
					strSqlQuery = "UPDATE T_DM_Account SET GroupID = " + nDMGroupID
						+ ", [Name] = '" + strUserName + "'"
						+ " WHERE UPPER(Domain) = UPPER('" + strDomain + "') "
						+ "AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";
					CAccessDB.NonQuery(strSqlQuery);
				}
				if(nGroupID > 0)
				{
					sDM_Account.Flag_Do = 3;
					if(sDM_Account.GroupID != nDMGroupID || sDM_Account.Username != strUserName)
					{
						strSqlQuery = "UPDATE T_Account SET GroupID = " + nGroupID
							+ ", [Name] = '" + strUserName + "'"
							+ " , Flag_Del = 0 WHERE UPPER(Domain) = UPPER('" + strDomain + "') "
							+ "AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";
						if(CAccessDB.NonQuery(strSqlQuery) <= 0)
						{
							strSqlQuery = "INSERT T_Account(GroupID, Account, Domain, Name, Flag_Del, Dtime_Update) " +
								"VALUES(" + nGroupID + ", " +
								"'" + strAccount.Replace("'","''") + "', " +
								"'" + strDomain + "', " +
								"'" + strUserName.Replace("'","''") + "', 0, '1900/01/01 00:00:00')";
							CAccessDB.NonQuery(strSqlQuery);
						}

						// グループが別の場合、アカウント制限を保存
						if(sDM_Account.GroupID != nDMGroupID)
						{
							CUserInfo.SaveAccountLimit(nGroupID, strAccount, strDomain);
							// グループが別の場合、アカウントトレースを保存
							CUserInfo.SaveAccountTrace(nGroupID, strAccount, strDomain);

							// プリンタ許可設定
							CUserInfo.SaveAccountAllowPrinter(nGroupID, strAccount, strDomain);
							// プリンタ毎課金設定
							CUserInfo.SaveAccountRyoutSetting(nGroupID, strAccount, strDomain);
						}
					}
					if(sDM_Account.Username != strUserName)
					{
						sDM_Account.Username = strUserName;
					}
				}
				else
				{
					// グループが別の場合、アカウントの関連情報を削除
					if(sDM_Account.GroupID != nDMGroupID)
					{
						strSqlQuery = "DELETE FROM T_LimitOther "
							+ "WHERE UPPER(Domain) = UPPER('" + strDomain + "')"
							+ " AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_Limit "
							+ "WHERE UPPER(Domain) = UPPER('" + strDomain + "')"
							+ " AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_PageTrace "
							+ "WHERE UPPER(Domain) = UPPER('" + strDomain + "')"
							+ " AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";
						CAccessReg.CLogOut("FrmGetUserInfo::ProcessAccount " + strSqlQuery);
						CAccessDB.NonQuery(strSqlQuery);

						// プリンタ許可設定
						strSqlQuery = "DELETE FROM T_AllowPrinter "
							+ "WHERE UPPER(Domain) = UPPER('" + strDomain + "')"
							+ " AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_AllowPrinterSub "
							+ "WHERE UPPER(Domain) = UPPER('" + strDomain + "')"
							+ " AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_RyoutSetting "
							+ "WHERE UPPER(Domain) = UPPER('" + strDomain + "')"
							+ " AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_DocumentSet "
							+ "WHERE UPPER(Domain) = UPPER('" + strDomain + "')"
							+ " AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE  FROM T_Account "
							+ "WHERE UPPER(Domain) = UPPER('" + strDomain + "')"
							+ " AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "') ";
						if(CAccessDB.NonQuery(strSqlQuery) == 0)
						{
							strSqlQuery = "UPDATE T_Account SET Flag_Del = 1 "
								+ "WHERE UPPER(Domain) = UPPER('" + strDomain + "')"
								+ " AND UPPER(Account) = UPPER('" + strAccount.Replace("'","''") + "') ";
							CAccessDB.NonQuery(strSqlQuery);
						}
					}
					sDM_Account.Flag_Do = 4;
				}

				if(sDM_Account.GroupID != nDMGroupID)
				{
					sDM_Account.GroupID = nDMGroupID;
				}
				// FindInDMAccount ignores case, so this covers a login name that differs only in
				// case, such as stored "USER01" and directory "user01". The new spelling is copied
				// into the DM row and, when a group exists, into T_Account and each settings
				// table.
				if(sDM_Account.Account != strAccount)
				{
					strSqlQuery = "UPDATE T_DM_Account "
						+ " SET Account = '" + strAccount.Replace("'","''") + "' WHERE GroupID = " + nDMGroupID
						+ " AND Account = '" + sDM_Account.Account.Replace("'","''") + "'";
					CAccessDB.NonQuery(strSqlQuery);

					if(nGroupID > 0)
					{
						strSqlQuery = "UPDATE T_Account SET Account = '" + strAccount.Replace("'","''")
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account.Replace("'","''") + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_Limit "
							+ "SET Account = '" + strAccount.Replace("'","''")
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account.Replace("'","''") + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_PageTrace "
							+ "SET Account = '" + strAccount.Replace("'","''")
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account.Replace("'","''") + "'";
						CAccessReg.CLogOut("FrmGetUserInfo::ProcessAccount " + strSqlQuery);
						CAccessDB.NonQuery(strSqlQuery);

						// プリンタ許可設定
						strSqlQuery = "UPDATE T_AllowPrinter "
							+ "SET Account = '" + strAccount.Replace("'","''")
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account.Replace("'","''") + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_AllowPrinterSub "
							+ "SET Account = '" + strAccount.Replace("'","''")
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account.Replace("'","''") + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_RyoutSetting "
							+ "SET Account = '" + strAccount.Replace("'","''")
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account.Replace("'","''") + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_DocumentSet "
							+ "SET Account = '" + strAccount.Replace("'","''")
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account.Replace("'","''") + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_LimitOther "
							+ "SET Account = '" + strAccount.Replace("'","''")
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account.Replace("'","''") + "'";
						CAccessDB.NonQuery(strSqlQuery);
					}
					sDM_Account.Account = strAccount;
				}
				// The changed struct must be stored back, or the flag set above would be lost.
				aDMAccount[nName] = sDM_Account;
			}
			// 存在しない場合、T_DM_Accountに追加
			else
			{
				if(nGroupID > 0)
				{
					AddDMAccount(nDMGroupID, strAccount, strDomain, strUserName, 1);
					AddAccount(nGroupID, strAccount, strDomain, strUserName);
				}
				else
				{
					AddDMAccount(nDMGroupID, strAccount, strDomain, strUserName, 2);
				}
			}
		}

		/// <summary>
		/// Found by account and domain: the DM row is rewritten when group, name, company or
		/// department changed. With a T_Group for the DM group the account gets Flag_Do 3 and
		/// T_Account is updated or inserted. Without one it gets Flag_Do 4 and, if it moved DM
		/// group, loses its T_Account row and settings. An account not found is inserted with
		/// Flag_Do 1 (plus T_Account) or 2. Tag values are already quote-doubled and are used as
		/// they are.
		/// </summary>
		private void ProcessAccount(int nDMGroupID, STRUCT_DOMAIN_ACCOUNT tagAccount, string strAD, bool bCallByProcessNodes)
		{
			string strSqlQuery;

			int nName = -1;
			nName = FindInDMAccount(tagAccount.Account, tagAccount.Domain);
			// Group ID of the T_Group linked to the DM group; a value above 0 means one exists.
			int nGroupID = CUserInfo.FindInGroupRelation(nDMGroupID, strAD);

			if(nName >= 0)
			{
				STRUCT_DM_ACCOUNT sDM_Account = (STRUCT_DM_ACCOUNT)aDMAccount[nName];

				if(sDM_Account.GroupID != nDMGroupID
					|| sDM_Account.Username != tagAccount.UserName
					|| sDM_Account.CompanyName != tagAccount.CompanyName
					|| sDM_Account.PostName != tagAccount.PostName)
				{
					strSqlQuery = "UPDATE T_DM_Account SET GroupID = " + nDMGroupID
						+ ", [Name] = '" + tagAccount.UserName + "'"
						+ " , CompanyName = '" + tagAccount.CompanyName + "'"
						+ " , PostName = '" + tagAccount.PostName + "'"
						+ " WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "') "
						+ "AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
					CAccessDB.NonQuery(strSqlQuery);
				}
				if(nGroupID > 0)
				{
					sDM_Account.Flag_Do = 3;
					if(sDM_Account.GroupID != nDMGroupID
						|| sDM_Account.Username != tagAccount.UserName
						|| sDM_Account.CompanyName != tagAccount.CompanyName
						|| sDM_Account.PostName != tagAccount.PostName)
					{
						// 印刷枚数クリア設定の場合、枚数と更新日時もリセットする
						if(CAccessReg.CSetRegClearPrint() == 0)
						{
							// This variant also zeroes Pages_Clr and Pages_Mono and sets
							// Dtime_Update to the server time.
							strSqlQuery = "UPDATE T_Account SET GroupID = " + nGroupID
								+ ", CompanyName = '" + tagAccount.CompanyName + "'"
								+ " , PostName = '" + tagAccount.PostName + "'"
								+ " , [Name] = '" + tagAccount.UserName + "'"
								+ " , Flag_Del = 0 , Pages_Clr = 0, Pages_Mono = 0, Dtime_Update = Getdate() WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "') "
								+ "AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
						}
						else
						{
							strSqlQuery = "UPDATE T_Account SET GroupID = " + nGroupID
								+ ", CompanyName = '" + tagAccount.CompanyName + "'"
								+ " , PostName = '" + tagAccount.PostName + "'"
								+ " , [Name] = '" + tagAccount.UserName + "'"
								+ " , Flag_Del = 0 WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "') "
								+ "AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
						}
						// If no row matched the domain and account, a new row is inserted with
						// Dtime_Update 1900/01/01.
						if(CAccessDB.NonQuery(strSqlQuery) <= 0)
						{
							strSqlQuery = "INSERT T_Account(GroupID, Account, Domain, Name, CompanyName, PostName, Flag_Del, Dtime_Update) " +
								"VALUES(" + nGroupID + ", " +
								"'" + tagAccount.Account + "', " +
								"'" + tagAccount.Domain + "', " +
								"'" + tagAccount.UserName + "'," +
								"'" + tagAccount.CompanyName + "'," +
								"'" + tagAccount.PostName + "'," +
								" 0, '1900/01/01 00:00:00')";
							CAccessDB.NonQuery(strSqlQuery);
						}
						// グループが別の場合、アカウント制限を保存
						if(sDM_Account.GroupID != nDMGroupID)
						{
							// Settings are saved for the new group only when the account changed
							// DM group, not for a change of name, company or department alone.
							CUserInfo.SaveAccountLimit(nGroupID, tagAccount.Account, tagAccount.Domain);
							CUserInfo.SaveAccountRyoutSetting(nGroupID, tagAccount.Account, tagAccount.Domain);
							CUserInfo.SaveAccountTrace(nGroupID, tagAccount.Account, tagAccount.Domain);
							CUserInfo.SaveAccountAllowPrinter(nGroupID, tagAccount.Account, tagAccount.Domain);
						}
					}
					if(sDM_Account.Username != tagAccount.UserName)
					{
						sDM_Account.Username = tagAccount.UserName;
					}
				}
				else
				{
					// グループが別の場合、アカウントの関連情報を削除
					if(sDM_Account.GroupID != nDMGroupID)
					{
						// Without a T_Group, an account that moved DM group loses its per-account
						// settings rows and its T_Account row; an account that did not move keeps
						// them.
						strSqlQuery = "DELETE FROM T_LimitOther "
							+ "WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "')"
							+ " AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_Limit "
							+ "WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "')"
							+ " AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_PageTrace "
							+ "WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "')"
							+ " AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
						CAccessReg.CLogOut("FrmGetUserInfo::ProcessAccount " + strSqlQuery);
						CAccessDB.NonQuery(strSqlQuery);

						// プリンタ許可設定
						strSqlQuery = "DELETE FROM T_AllowPrinter "
							+ "WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "')"
							+ " AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_AllowPrinterSub "
							+ "WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "')"
							+ " AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_RyoutSetting "
							+ "WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "')"
							+ " AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE FROM T_DocumentSet "
							+ "WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "')"
							+ " AND UPPER(Account) = UPPER('" + tagAccount.Account + "')";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "DELETE  FROM T_Account "
							+ "WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "')"
							+ " AND UPPER(Account) = UPPER('" + tagAccount.Account + "') ";
						if(CAccessDB.NonQuery(strSqlQuery) == 0)
						{
							strSqlQuery = "UPDATE T_Account SET Flag_Del = 1 "
								+ "WHERE UPPER(Domain) = UPPER('" + tagAccount.Domain + "')"
								+ " AND UPPER(Account) = UPPER('" + tagAccount.Account + "') ";
							CAccessDB.NonQuery(strSqlQuery);
						}
					}
					sDM_Account.Flag_Do = 4;
				}

				// The in-memory entry follows the directory, so the value stored back in
				// aDMAccount reflects the new DM group.
				if(sDM_Account.GroupID != nDMGroupID)
				{
					sDM_Account.GroupID = nDMGroupID;
				}
				if(sDM_Account.Account != tagAccount.Account)
				{
					// Case-only login change as in the string overload; DM row, T_Account and
					// settings tables all take the directory's spelling.
					strSqlQuery = "UPDATE T_DM_Account "
						+ " SET Account = '" + tagAccount.Account + "' WHERE GroupID = " + nDMGroupID
						+ " AND Account = '" + sDM_Account.Account + "'";
					CAccessDB.NonQuery(strSqlQuery);

					if(nGroupID > 0)
					{
						strSqlQuery = "UPDATE T_Account SET Account = '" + tagAccount.Account
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_Limit "
							+ "SET Account = '" + tagAccount.Account
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_PageTrace "
							+ "SET Account = '" + tagAccount.Account
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account + "'";
						CAccessReg.CLogOut("FrmGetUserInfo::ProcessAccount " + strSqlQuery);
						CAccessDB.NonQuery(strSqlQuery);

						// プリンタ許可設定
						strSqlQuery = "UPDATE T_AllowPrinter "
							+ "SET Account = '" + tagAccount.Account
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_AllowPrinterSub "
							+ "SET Account = '" + tagAccount.Account
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_RyoutSetting "
							+ "SET Account = '" + tagAccount.Account
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_DocumentSet "
							+ "SET Account = '" + tagAccount.Account
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account + "'";
						CAccessDB.NonQuery(strSqlQuery);

						strSqlQuery = "UPDATE T_LimitOther "
							+ "SET Account = '" + tagAccount.Account
							+ "' WHERE GroupID = " + nGroupID
							+ " AND Account = '" + sDM_Account.Account + "'";
						CAccessDB.NonQuery(strSqlQuery);
					}
					sDM_Account.Account = tagAccount.Account;
				}
				// Storing the copy back keeps the raised flag. Without it, DeleteGroupAndAccount
				// would treat the account as unmatched.
				aDMAccount[nName] = sDM_Account;
			}
			// 存在しない場合、T_DM_Accountに追加
			else
			{
				// aDMAccount is not extended here; the new DM row already carries its flag in the
				// table.
				if(nGroupID > 0)
				{
					AddDMAccount(nDMGroupID, tagAccount.Account, tagAccount.Domain, tagAccount.UserName, tagAccount.CompanyName, tagAccount.PostName, 1);
					AddAccount(nGroupID, tagAccount.Account, tagAccount.Domain, tagAccount.UserName, tagAccount.CompanyName,tagAccount.PostName);
				}
				else
				{
					AddDMAccount(nDMGroupID, tagAccount.Account, tagAccount.Domain, tagAccount.UserName, tagAccount.CompanyName, tagAccount.PostName, 2);
				}
			}
		}

		/// <summary>
		/// メソッド名:FindInDMGroup
		/// 親グループＩＤで二分探索し、同じ名前のDMグループの位置を返す
		/// .. This does not care about Flag_Do.
		/// </summary>
		private int FindInDMGroup(string strGroupName, int nParentGroupID)
		{
			// Binary search on Parent, valid because ReadDBtoArray loaded the list ordered by
			// Parent. A hit can land anywhere inside the run of equal parents, so the name is then
			// searched upward from the hit and downward from the next index, stopping at the run's
			// edges. For parents [0,0,5,5,5,7] and parent 5, the first probe is index 2 (floor of
			// 5/2); the scan checks 2, stops at 1, then checks 3 and 4 and stops at 5.
			int nTop = 0;
			int nBottom = aDMGroup.Count - 1;
			int nLoop = 0;
			int nTemp = 0;

			bool bExists = false;
			int nName = -1;
			while(nTop <= nBottom)
			{
				nLoop = (int)Math.Floor((double)(nTop + nBottom)/2);
				nTemp = ((STRUCT_DM_GROUP)aDMGroup[nLoop]).Parent;
				if(nTemp == nParentGroupID)
				{
					bExists = true;
					break;
				}
				else if(nTemp > nParentGroupID)
				{
					nBottom = nLoop - 1;
				}
				else
				{
					nTop = nLoop + 1;
				}
			}
			// 同じ親グループＩＤの範囲で名前を検索する
			// 1.上方向に検索
			if(bExists)
			{
				for(int i=nLoop; i>=0; i--)
				{
					if(((STRUCT_DM_GROUP)aDMGroup[i]).Parent != nParentGroupID)
					{
						break;
					}
					// Names are compared case-insensitively.
					if(((STRUCT_DM_GROUP)aDMGroup[i]).GroupName.ToUpper() == strGroupName.ToUpper())
					{
						nName = i;
						break;
					}
				}
				// 2.下方向に検索
				if(nName == -1)
				{
					for(int i = nLoop+1; i<aDMGroup.Count; i++)
					{
						if(((STRUCT_DM_GROUP)aDMGroup[i]).Parent != nParentGroupID)
						{
							break;
						}
						if(((STRUCT_DM_GROUP)aDMGroup[i]).GroupName.ToUpper() == strGroupName.ToUpper())
						{
							nName = i;
							break;
						}
					}
				}
			}
			// -1 when no group has that parent, or none with that name.
			return nName;
		}

		/// <summary>
		/// メソッド名:FindInDMAccount
		/// .. Search the DM accounts for accounts exists.
		/// .. This does not care about Flag_Do.
		/// </summary>
		private int FindInDMAccount(string strFindAccount, string strDomain)
		{
			// Binary search on the upper-cased account name over a list the database sorted by
			// Account, so it relies on that order agreeing with String.CompareTo on upper-case
			// text. The domain is compared only on the entry the search lands on, and a different
			// domain there gives -1.
			int nTop = 0;
			int nBottom = this.aDMAccount.Count - 1;
			int nLoop = 0;
			string strAccount;

			bool bExists = false;
			int nName = -1;
			while(nTop <= nBottom && !bExists)
			{
				nLoop = (int)Math.Floor((double)(nTop + nBottom)/2);
				strAccount = ((STRUCT_DM_ACCOUNT)this.aDMAccount[nLoop]).Account;
				if(strAccount.ToUpper() == strFindAccount.ToUpper())
				{
					bExists = true;
					break;
				}
				if(strAccount.ToUpper().CompareTo(strFindAccount.ToUpper()) > 0)
				{
					nBottom = nLoop - 1;
				}
				else
				{
					nTop = nLoop + 1;
				}
			}
			if(bExists && ((STRUCT_DM_ACCOUNT)this.aDMAccount[nLoop]).Domain.ToUpper().Equals(strDomain.ToUpper()) )
			{
				nName = nLoop;
			}
			return nName;
		}

		/// <summary>
		/// メソッド名:GetNewDMGroupID
		/// 新しいＩＤを取得
		/// </summary>
		private int GetNewDMGroupID()
		{
			// With MAX(ID) 41, the first call returns 42 and the next returns 43 without another
			// query; an empty table gives 1.
			if(this.MaxDMGroupID < 0)
			{
				this.MaxDMGroupID = GetMaxID("T_DM_Group","ID") + 1;
			}
			else
			{
				this.MaxDMGroupID++;
			}
			return this.MaxDMGroupID;
		}

		/// <summary>
		/// Same allocation scheme for T_Group IDs, reset by ProcessDB after every domain.
		/// </summary>
		private int GetNewGroupID()
		{
			if(this.MaxGroupID < 0)
			{
				this.MaxGroupID = GetMaxID("T_Group","ID") + 1;
			}
			else
			{
				this.MaxGroupID++;
			}
			return this.MaxGroupID;
		}

		/// <summary>
		/// メソッド名:GetMaxBrotherReportID
		/// 兄弟グループのレポートＩＤの最大値を取得
		/// </summary>
		private string GetMaxBrotherReportID(int nParentGroupID)
		{
			// Largest ReportID among the Type 2 children of the parent. MAX works on the text,
			// which orders IDs of equal length numerically. With no children, the parent's own
			// report ID plus six zeros is returned; "001" becomes "001000000", which AddGroup
			// increments to "001000001" for the first child.
			string strReportID = "";
			string strSqlQuery;
			strSqlQuery = "SELECT MAX(ReportID) " +
				"FROM T_Group " +
				"WHERE Type = 2" +
				" AND Parent = " + nParentGroupID;
			this.dataReader = CAccessDB.QueryTable(strSqlQuery);
			if(this.dataReader.Read())
			{
				if(!this.dataReader.IsDBNull(0))
				{
					strReportID = this.dataReader.GetString(0);
					this.dataReader.Close();
				}
				else
				{
					this.dataReader.Close();
					strSqlQuery =  "SELECT ReportID " +
						"FROM T_Group " +
						"WHERE Type = 2" +
						" AND ID = " + nParentGroupID;
					this.dataReader = CAccessDB.QueryTable(strSqlQuery);
					this.dataReader.Read();
					strReportID = this.dataReader.GetString(0);
					this.dataReader.Close();
					// 子グループがない場合、親のレポートＩＤに桁を追加する
					for(int i=0; i < 6; i++)
					{
						strReportID += "0";
					}
				}
			}
			if(!this.dataReader.IsClosed)
			{
				this.dataReader.Close();
			}
			return strReportID;
		}

		/// <summary>
		/// Groups and users are told apart only by the node text prefix, never by directory class.
		/// </summary>
		private bool IsGroup(string strGroupName)
		{
			return strGroupName.StartsWith("OU=");
		}

		private bool IsUser(string strUserName)
		{
			return strUserName.StartsWith("CN=");
		}

		/// <summary>
		/// Returns 0 when the table is empty, because MAX then yields NULL.
		/// </summary>
		private int GetMaxID(string strTable, string strIDField)
		{
			int nResult = 0;
			string strSqlQuery;
			strSqlQuery = "SELECT MAX(" + strIDField +") FROM " + strTable;
			this.dataReader = CAccessDB.QueryTable(strSqlQuery);
			if(this.dataReader.Read())
			{
				if(!this.dataReader.IsDBNull(0))
				{
					nResult = this.dataReader.GetInt32(0);
				}
			}
			this.dataReader.Close();
			return nResult;
		}

		/// <summary>
		/// メソッド名:SetChildrenGroupSubManager
		/// 子グループのサブマネージャを親グループにそろえる
		/// </summary>
		private void SetChildrenGroupSubManager(int nParentGroupID, string strReportID)
		{
			// 親グループのサブマネージャを取得
			string strResult = "SELECT SubManager FROM T_Group "
				+ "WHERE Type = 2";
			// Copies the parent's non-empty SubManager to every T_Group row whose ReportID starts
			// with strReportID, the new subtree's top report ID. An empty or NULL SubManager
			// leaves rows unchanged.
			strResult = strResult + " AND ID = " + nParentGroupID;
			this.dataReader = CAccessDB.QueryTable(strResult);
			string strParentsSubManager = "";
			if(dataReader.Read())
			{
				if(!dataReader.IsDBNull(0))
				{
					if(dataReader.GetString(0) != "")
					{
						strParentsSubManager = dataReader.GetString(0);
					}
				}
			}
			this.dataReader.Close();

			if(strParentsSubManager != "")
			{
				strResult = "UPDATE T_Group "
					+ "SET SubManager = '" + strParentsSubManager.Replace("'","''") + "'"
					+ " WHERE ReportID LIKE '"
					+ strReportID.Replace("'","''") + "%'";
				CAccessDB.NonQuery(strResult);
			}
			if(!this.dataReader.IsClosed)
			{
				this.dataReader.Close();
			}
		}

		/// <summary>
		/// メソッド名:StepProgressBar
		/// </summary>
		private void StepProgressBar()
		{
			// Advances only while Value is below the phase ceiling. When twice the count fits in
			// Maximum each call performs a step; otherwise one step is taken per nProgressBarAdd
			// calls. The cancel check runs on every call, even above the ceiling, so a cancel is
			// noticed at the next node.
			if(this.pgbGetUserInfo.Value < this.topValueOfProgressBar)
			{
				if(this.nNodesCount * 2 <= this.pgbGetUserInfo.Maximum)
				{
					this.pgbGetUserInfo.PerformStep();
				}
				else
				{
					nProgressBarStep++;
					if(nProgressBarStep >= nProgressBarAdd)
					{
						nProgressBarStep = 0;
						this.pgbGetUserInfo.PerformStep();
					}
				}
			}
			CatchCancelException();
		}

		/// <summary>
		/// メソッド名:CatchCancelException
		/// キャンセルされた場合、CCancelExceptionをスローする
		/// </summary>
		private void CatchCancelException()
		{
			// The exception unwinds through the directory loops to the catch blocks in
			// SaveInfoToTree, CalculateProgressBarMaximum or ProcessDB.
			if(bCancel)
			{
				throw new CCancelException();
			}
		}
		
		/// <summary>
		/// メソッド名:CancelProcess
		/// </summary>
		public void CancelProcess()
		{
			// Only sets the flag; running work stops at its next check.
			bCancel = true;
		}
		/// <summary>
		/// Modal error box owned by frmOwner, with the resource error title.
		/// </summary>
		private void ErrorMessage(string strError)
		{
			MessageBox.Show(frmOwner, 
				strError,
				Common.GetResourceString("ERROR_MESSAGE_TITLE"),
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		}
		private string GetDomainByPath(string strPath)
		{
			int nFromIndex;
			int nIndex;
			string strReturn = string.Empty;

			nFromIndex = 0;
			nIndex = 0;
			while(true)
			{
				if(nFromIndex != 0) strReturn += ".";
				nFromIndex = strPath.IndexOf("DC=", nFromIndex) + 3;
				nIndex = strPath.IndexOf(",", nFromIndex);
				if(nIndex == -1)
				{
					strReturn += strPath.Substring(nFromIndex);
					break;
				}
				else
				{
					strReturn += strPath.Substring(nFromIndex, nIndex - nFromIndex);
				}
			}
			return strReturn;
		}
		private string GetNTDomainByPath(string strPath)
		{
			int nLastIndex = strPath.IndexOf("/", 8);
			string strReturn = strPath.Substring(8, nLastIndex - 8);

			return strReturn;
		}
		/// <summary>
		/// NT4 count: the root plus each direct child, matching the single-level walk in
		/// SaveInfoToTree.
		/// </summary>
		private void CountDC(System.DirectoryServices.DirectoryEntry directoryEntry)
		{
			this.nNodesCount ++;
			foreach(System.DirectoryServices.DirectoryEntry entry in directoryEntry.Children)
			{
				string name = entry.Name;
				this.nNodesCount ++;
				this.CatchCancelException();
			}
		}
		/// <summary>
		/// LDAP count: the root plus each root child, and the full subtree of each OU that passes
		/// the same filter SaveInfoToTree uses.
		/// </summary>
		private void CountAD(System.DirectoryServices.DirectoryEntry directoryEntry)
		{
			this.nNodesCount ++;
			foreach (System.DirectoryServices.DirectoryEntry entry in directoryEntry.Children)
			{
				this.CatchCancelException();
				this.nNodesCount ++;
				if(entry.SchemaClassName=="organizationalUnit" && !entry.Name.StartsWith("OU=Domain Controllers"))
					this.CountADChildren(entry);
			}
		}
		/// <summary>
		/// Counts every descendant, whatever its class; FillTree steps once per entry it visits.
		/// </summary>
		private void CountADChildren(System.DirectoryServices.DirectoryEntry directoryEntry)
		{
			this.nNodesCount ++;
			this.CatchCancelException();
			foreach (System.DirectoryServices.DirectoryEntry entry in directoryEntry.Children)
			{
				this.CountADChildren(entry);
			}
		}
		private bool CalculateProgressBarMaximum(int nDomainServerVersion, System.DirectoryServices.DirectoryEntry directoryEntry)
		{
			try
			{
				// With 300 entries, Maximum becomes 600 and nProgressBarAdd 1, so every
				// StepProgressBar call performs a step. The long count is checked against
				// int.MaxValue before Maximum is set.
				this.nNodesCount = 0;
				if(nDomainServerVersion == (int)DomainServerVersion.Windows20002003)
				{
					this.CountAD(directoryEntry);
				}
				else
				{
					this.CountDC(directoryEntry);
				}
				// Lists over 10000 entries apply SetSmoothProgressBar again.
				if(this.nNodesCount > 10000)
				{
					SetSmoothProgressBar();
				}
				if(this.nNodesCount * 2 > int.MaxValue)
				{
					this.nProgressBarAdd = (int)(this.nNodesCount / int.MaxValue * 2) ;
					this.pgbGetUserInfo.Maximum = int.MaxValue;
				}
				else
				{
					this.nProgressBarAdd = 1;
					this.pgbGetUserInfo.Maximum = (int)(this.nNodesCount * 2);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
		private void SetSmoothProgressBar()
		{
			// Accessing Handle creates the bar's window if needed. The value at index -16 is read,
			// bit 0x1 is ORed in, and the value is written back, so the other bits are kept.
			int nHwnd = pgbGetUserInfo.Handle.ToInt32();
			int nFlag;
			nFlag = WinAPI.GetWindowLong(nHwnd, -16);
			nFlag |= 0x00000001;
			WinAPI.SetWindowLong(nHwnd, -16, nFlag);
		}
	}
}
