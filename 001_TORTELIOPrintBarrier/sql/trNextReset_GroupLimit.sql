-- Keeps a group limit's next reset date ahead of now. UpdateType holds the reset kind in its upper
-- bits (1 weekly, 2 monthly, 3 yearly) and the number of periods minus one in its low 6 bits; a
-- next reset date that has passed moves on by whole periods to the first date after now.
CREATE TRIGGER trNextReset_GroupLimit ON T_GroupLimit FOR INSERT, UPDATE
AS
BEGIN
	UPDATE T_GroupLimit SET NextReset_DateTime =
		CASE WHEN DATEADD(day, DATEDIFF(day, T_GroupLimit.NextReset_DateTime, GETDATE()) / (7 * (T_GroupLimit.UpdateType % 64 + 1)) * (7 * (T_GroupLimit.UpdateType % 64 + 1)), T_GroupLimit.NextReset_DateTime) > GETDATE()
			THEN DATEADD(day, DATEDIFF(day, T_GroupLimit.NextReset_DateTime, GETDATE()) / (7 * (T_GroupLimit.UpdateType % 64 + 1)) * (7 * (T_GroupLimit.UpdateType % 64 + 1)), T_GroupLimit.NextReset_DateTime)
			ELSE DATEADD(day, (DATEDIFF(day, T_GroupLimit.NextReset_DateTime, GETDATE()) / (7 * (T_GroupLimit.UpdateType % 64 + 1)) + 1) * (7 * (T_GroupLimit.UpdateType % 64 + 1)), T_GroupLimit.NextReset_DateTime) END
	FROM inserted
	WHERE T_GroupLimit.ID = inserted.ID AND T_GroupLimit.UpdateType / 64 = 1 AND T_GroupLimit.NextReset_DateTime <= GETDATE();

	UPDATE T_GroupLimit SET NextReset_DateTime =
		CASE WHEN DATEADD(month, DATEDIFF(month, T_GroupLimit.NextReset_DateTime, GETDATE()) / ((T_GroupLimit.UpdateType % 64 + 1) * CASE WHEN T_GroupLimit.UpdateType / 64 = 2 THEN 1 ELSE 12 END) * ((T_GroupLimit.UpdateType % 64 + 1) * CASE WHEN T_GroupLimit.UpdateType / 64 = 2 THEN 1 ELSE 12 END), T_GroupLimit.NextReset_DateTime) > GETDATE()
			THEN DATEADD(month, DATEDIFF(month, T_GroupLimit.NextReset_DateTime, GETDATE()) / ((T_GroupLimit.UpdateType % 64 + 1) * CASE WHEN T_GroupLimit.UpdateType / 64 = 2 THEN 1 ELSE 12 END) * ((T_GroupLimit.UpdateType % 64 + 1) * CASE WHEN T_GroupLimit.UpdateType / 64 = 2 THEN 1 ELSE 12 END), T_GroupLimit.NextReset_DateTime)
			ELSE DATEADD(month, (DATEDIFF(month, T_GroupLimit.NextReset_DateTime, GETDATE()) / ((T_GroupLimit.UpdateType % 64 + 1) * CASE WHEN T_GroupLimit.UpdateType / 64 = 2 THEN 1 ELSE 12 END) + 1) * ((T_GroupLimit.UpdateType % 64 + 1) * CASE WHEN T_GroupLimit.UpdateType / 64 = 2 THEN 1 ELSE 12 END), T_GroupLimit.NextReset_DateTime) END
	FROM inserted
	WHERE T_GroupLimit.ID = inserted.ID AND T_GroupLimit.UpdateType / 64 >= 2 AND T_GroupLimit.NextReset_DateTime <= GETDATE();
END
