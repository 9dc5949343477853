CREATE TABLE [dbo].[tblNotification]
(
    [notificationID] int IDENTITY(1,1) PRIMARY KEY,
    [senderID] int NULL,
    [receiverID] int NULL,
    [notificationType] int NULL,
    [groupID] int NULL,
    [countryID] int NULL,
    [cityID] int NULL,
    [title] nvarchar(200) NULL,
    [notice] nvarchar(max) NULL,
    [noticeDate] datetime NOT NULL DEFAULT GETDATE(),
    [isGroupNotice] bit NOT NULL DEFAULT 0,
    [isSeller] bit NOT NULL DEFAULT 0,
    [isRead] bit NOT NULL DEFAULT 0,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [modifiedBy] int NULL,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
