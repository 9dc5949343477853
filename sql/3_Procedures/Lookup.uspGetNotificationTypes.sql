CREATE PROCEDURE [Lookup].[uspGetNotificationTypes]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [notificationTypeID], [title] FROM [Lookup].[tblNotificationType] ORDER BY [notificationTypeID]
END
GO
