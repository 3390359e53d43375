-- After a user update: under the top group @nGroupid (ReportID prefix), deletes the accounts left
-- in groups the update marked as deleted (Flag_Del = 1), with their settings, then those groups.
-- A group still needed, because printed data or logs refer to it or to a group below it, a group
-- below it is still in use, or a sub-manager still holds it (SubManagerBak), stays marked.
CREATE PROCEDURE prdDeleteGroup_UserUpd
	@nGroupid int,
	@strReturn varchar(100)
AS
BEGIN
	DECLARE @strReportID varchar(600);
	SET @strReportID = (SELECT ReportID FROM T_Group WHERE ID = @nGroupid);

	DELETE FROM T_Limit WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_LimitOther WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_PageTrace WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_RyoutSetting WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_DocumentSet WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_AllowPrinter WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_AllowPrinterSub WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);
	DELETE FROM T_Account WHERE GroupID IN (SELECT ID FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1);

	DELETE FROM T_Group WHERE ReportID LIKE @strReportID + '%' AND Flag_Del = 1
		AND NOT EXISTS (SELECT * FROM T_Group S WHERE S.ReportID LIKE T_Group.ReportID + '%'
			AND (S.Flag_Del <> 1 OR S.SubManagerBak IS NOT NULL
				OR EXISTS (SELECT * FROM T_PrintedData D WHERE D.GroupID = S.ID)
				OR EXISTS (SELECT * FROM T_PrintLog L WHERE L.GroupID = S.ID)));
END
