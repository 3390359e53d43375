-- Recomputes each account's printed page counters from the printed data since the account's
-- count start (T_Account.Dtime_Update: the last reset, '1900/01/01' for all): colour pages
-- (Color = 2) into Pages_Clr, the others into Pages_Mono.
CREATE PROCEDURE prdUpdatePrintedData
	@strReturn varchar(100)
AS
BEGIN
	UPDATE T_Account SET
		Pages_Clr = ISNULL((SELECT SUM(D.Pages) FROM T_PrintedData D
			WHERE D.Account = T_Account.Account AND D.Color = 2 AND D.PrintDateTime >= T_Account.Dtime_Update), 0),
		Pages_Mono = ISNULL((SELECT SUM(D.Pages) FROM T_PrintedData D
			WHERE D.Account = T_Account.Account AND D.Color <> 2 AND D.PrintDateTime >= T_Account.Dtime_Update), 0);
END
