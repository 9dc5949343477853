CREATE PROCEDURE [dbo].[uspMarkNotificationActive]
    @pNoticeID int,
    @pProfileID int = NULL,
    @pIsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [dbo].[tblNotification]
    SET [isActive] = @pIsActive, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [notificationID] = @pNoticeID;
END
GO
