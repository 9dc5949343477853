CREATE PROCEDURE [dbo].[uspMarkNoticeReadByID]
    @pReceiverID int,
    @pIsSeller bit = 0
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [dbo].[tblNotification]
    SET [isRead] = 1, [dateModified] = GETDATE()
    WHERE [notificationID] = @pReceiverID AND ([isGroupNotice] = 1 OR [isSeller] = @pIsSeller);
END
GO
