CREATE TABLE [Profile].[tblUserRole]
(
    [userRoleID] int IDENTITY(1,1) PRIMARY KEY,
    [profileID] int NULL,
    [roleID] int NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
