CREATE PROCEDURE [dbo].[uspInsertUpdateNotification]
    @pNotificationID int = 0,
    @pGroupID int = 0,
    @pTypeID int = 0,
    @pCountryID int = 0,
    @pCityID int = 0,
    @pTitle nvarchar(200) = NULL,
    @pNotice nvarchar(max) = NULL,
    @pIsActive bit = 1,
    @pNoticeDate datetime = NULL,
    @pProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @id int = ISNULL(@pNotificationID, 0);
    IF @id = 0
    BEGIN
        INSERT INTO [dbo].[tblNotification] ([senderID], [modifiedBy], [notificationType], [groupID], [countryID], [cityID], [title], [notice],
                    [isGroupNotice], [isActive], [isDeleted], [dateModified], [dateCreated], [isSeller], [isRead], [noticeDate])
        VALUES (@pProfileID, @pProfileID, @pTypeID, @pGroupID, @pCountryID, @pCityID, @pTitle, @pNotice,
                1, ISNULL(@pIsActive, 1), 0, GETDATE(), GETDATE(), 0, 0, ISNULL(@pNoticeDate, GETDATE()));
        SET @id = SCOPE_IDENTITY();
    END
    ELSE IF EXISTS (SELECT 1 FROM [dbo].[tblNotification] WHERE [notificationID] = @id AND [isGroupNotice] = 1 AND [isDeleted] = 0)
        UPDATE [dbo].[tblNotification]
        SET [groupID] = @pGroupID, [notificationType] = @pTypeID, [countryID] = @pCountryID, [cityID] = @pCityID,
            [title] = @pTitle, [notice] = @pNotice, [isActive] = ISNULL(@pIsActive, [isActive]),
            [noticeDate] = ISNULL(@pNoticeDate, [noticeDate]), [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
        WHERE [notificationID] = @id;
    ELSE
        SET @id = 0;
    SELECT @id AS notificationID;
END
GO
