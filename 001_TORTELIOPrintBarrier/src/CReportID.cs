/*
 * Rebuilds T_Group.ReportID from the Parent links: all groups are read in ID order into
 * m_lstGroup, then, in one transaction, each root and its descendants (through the recursive
 * SetReportID) are written with one shared parameterised UPDATE. A child's ReportID is its
 * parent's ReportID followed by its sibling number, padded to CGroupConfig.MAXBIT digits. Any
 * failure rolls back and shows a message.
 */
using System;
using System.Collections;
using System.Data.Odbc;
using System.Windows.Forms;
using TORTELIO.PrintBarrier.comm;

namespace TORTELIO.PrintBarrier
{
	/// <summary>
	/// T_Group.ReportIDをParentの親子関係から作り直す（デバッグ用）。
	/// 1階層につきCGroupConfig.MAXBIT桁、兄弟はID順に000001から採番、
	/// WorkGroup(Type 1)は999999のまま。
	/// </summary>
	public class CReportID
	{
		/// <summary>
		/// Every group in ID order; SetReportID scans this list for children, so sibling numbers
		/// follow ID order.
		/// </summary>
		private ArrayList m_lstGroup = new ArrayList();
		private OdbcCommand m_cmdUpdate = null;

		public CReportID()
		{
		}

		public void ComposeReportID()
		{
			OdbcDataReader reader = null;
			Hashtable htID = new Hashtable();
			try
			{
				reader = CAccessDB.QueryTable("SELECT ID, Parent, Type FROM T_Group ORDER BY ID");
				while (reader.Read())
				{
					STRUCT_GROUP group = new STRUCT_GROUP();
					group.ID = Convert.ToInt32(reader.GetValue(0));
					group.Parent = Convert.ToInt32(reader.GetValue(1));
					// Type 1 (WorkGroup)は固定のReportIDを持つ
					group.ReportID = Convert.ToInt32(reader.GetValue(2)) == 1 ? "999999" : null;
					m_lstGroup.Add(group);
					htID[group.ID] = group;
				}
				reader.Close();

				CAccessDB.BeginTransaction();
				m_cmdUpdate = new OdbcCommand("UPDATE T_Group SET ReportID = ? WHERE ID = ?", CAccessDB.connection, CAccessDB.myTransaction);
				m_cmdUpdate.Parameters.Add("ReportID", OdbcType.VarChar, CGroupConfig.MAXLENGTH);
				m_cmdUpdate.Parameters.Add("ID", OdbcType.Int);
				int nRoot = 0;
				foreach (STRUCT_GROUP group in m_lstGroup)
				{
					// 親が存在しないグループが最上位
					if (htID.ContainsKey(group.Parent) && group.Parent != group.ID) continue;
					string strReportID = group.ReportID;
					// Type 1 groups keep 999999 and take no root number, so with MAXBIT 6 the
					// other roots read 000001, 000002 and so on.
					if (strReportID == null) strReportID = (++nRoot).ToString().PadLeft(CGroupConfig.MAXBIT, '0');
					SetReportID(group.ID, strReportID, 1);
				}
				CAccessDB.Commit();
			}
			catch (Exception e)
			{
				if (CAccessDB.myTransaction != null) CAccessDB.Rollback();
				MessageBox.Show(e.Message, Common.GetResourceString("IDS_LOGDEL_ERROR_MESSAGE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (reader != null && !reader.IsClosed) reader.Close();
			}
		}

		/// <summary>
		/// グループとその子孫のReportIDを更新する（最大CGroupConfig.MAXLEVEL階層）
		/// </summary>
		private void SetReportID(int nID, string strReportID, int nLevel)
		{
			m_cmdUpdate.Parameters[0].Value = strReportID;
			m_cmdUpdate.Parameters[1].Value = nID;
			m_cmdUpdate.ExecuteNonQuery();
			// Stops at level CGroupConfig.MAXLEVEL, so deeper groups keep their old ReportID.
			if (nLevel >= CGroupConfig.MAXLEVEL) return;

			int nChild = 0;
			foreach (STRUCT_GROUP group in m_lstGroup)
			{
				// The ID check keeps a self-parented root from recursing into itself.
				if (group.Parent != nID || group.ID == nID) continue;
				SetReportID(group.ID, strReportID + (++nChild).ToString().PadLeft(CGroupConfig.MAXBIT, '0'), nLevel + 1);
			}
		}
	}
}
