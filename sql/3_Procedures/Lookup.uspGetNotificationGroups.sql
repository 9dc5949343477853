CREATE PROCEDURE [Lookup].[uspGetNotificationGroups]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [notificationGroupID], [title] FROM [Lookup].[tblNotificationGroup] ORDER BY [notificationGroupID]
END
GO
