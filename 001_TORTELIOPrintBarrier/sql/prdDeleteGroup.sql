-- Deletes the group @nGroupid and its whole subtree (ReportID prefix) with everything that refers
-- to it: group and account settings, accounts and relations. A group still needed, because
-- printed data or logs refer to it or to a group below it, or a sub-manager still holds it
-- (SubManagerBak), stays as a deleted row (Flag_Del = 1).
CREATE PROCEDURE prdDeleteGroup
	@nGroupid int,
	@strReturn varchar(100)
AS
BEGIN
	DECLARE @strReportID varchar(600);
	SET @strReportID = (SELECT ReportID FROM T_Group WHERE ID = @nGroupid);

	UPDATE T_Group SET Flag_Del = 1 WHERE ReportID LIKE @strReportID + '%';

	DELETE FROM T_Limit WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_LimitOther WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_PageTrace WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_RyoutSetting WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_DocumentSet WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_AllowPrinter WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_AllowPrinterSub WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_Account WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);

	DELETE FROM T_GroupLimit WHERE ID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_GroupLimitOther WHERE ID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_PageGroupTrace WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_GroupRyoutSetting WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_GroupDocumentSet WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_GroupAllowPrinter WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_GroupAllowPrinterSub WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_Group_Relation WHERE New_ID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);

	DELETE FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1
		AND NOT EXISTS (SELECT * FROM T_Group S WHERE S.ReportID LIKE T_Group.ReportID + '%'
			AND (S.Flag_Del <> 1 OR S.SubManagerBak IS NOT NULL
				OR EXISTS (SELECT * FROM T_PrintedData D WHERE D.GroupID = S.ID)
				OR EXISTS (SELECT * FROM T_PrintLog L WHERE L.GroupID = S.ID)));
END
