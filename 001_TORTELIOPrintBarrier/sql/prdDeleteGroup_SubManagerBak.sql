-- Removes the deleted groups (Flag_Del = 1) that were kept only until the sub-managers had been
-- told (SubManagerBak now cleared) or while printed data or logs referred to them: a group goes
-- once neither it nor any group below it is in use, held by a sub-manager or referred to.
CREATE PROCEDURE prdDeleteGroup_SubManagerBak
	@strReturn varchar(100)
AS
BEGIN
	DELETE FROM T_Group WHERE Flag_Del = 1
		AND NOT EXISTS (SELECT * FROM T_Group S WHERE S.ReportID LIKE T_Group.ReportID + '%'
			AND (S.Flag_Del <> 1 OR S.SubManagerBak IS NOT NULL
				OR EXISTS (SELECT * FROM T_PrintedData D WHERE D.GroupID = S.ID)
				OR EXISTS (SELECT * FROM T_PrintLog L WHERE L.GroupID = S.ID)));
END
