CREATE PROCEDURE [dbo].[uspInsertOrderNotification]
    @pTitle nvarchar(200) = NULL,
    @pNotice nvarchar(max) = NULL,
    @pSenderID int = NULL,
    @pReceiverID int = NULL,
    @pNoticeDate datetime = NULL,
    @pIsSeller bit = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @id int;
    INSERT INTO [dbo].[tblNotification] ([senderID], [receiverID], [modifiedBy], [notificationType], [title], [notice],
                [isGroupNotice], [isActive], [isDeleted], [dateModified], [dateCreated], [isSeller], [isRead], [noticeDate])
    VALUES (@pSenderID, @pReceiverID, @pSenderID, CASE WHEN @pIsSeller = 1 THEN 2 ELSE 3 END, @pTitle, @pNotice,
            0, 1, 0, GETDATE(), GETDATE(), ISNULL(@pIsSeller, 0), 0, ISNULL(@pNoticeDate, GETDATE()));
    SET @id = SCOPE_IDENTITY();
    SELECT @id AS notificationID;
END
GO
