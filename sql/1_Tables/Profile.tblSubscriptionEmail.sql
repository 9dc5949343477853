CREATE TABLE [Profile].[tblSubscriptionEmail]
(
    [SubscriptionID] int IDENTITY(1,1) PRIMARY KEY,
    [email] nvarchar(200) NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
