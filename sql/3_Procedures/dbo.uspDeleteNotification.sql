CREATE PROCEDURE [dbo].[uspDeleteNotification]
    @pNoticeID int,
    @pProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [dbo].[tblNotification]
    SET [isDeleted] = 1, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [notificationID] = @pNoticeID;
END
GO
