CREATE TABLE [dbo].[tblContactUs]
(
    [contactUsID] int IDENTITY(1,1) PRIMARY KEY,
    [profileID] int NULL,
    [name] nvarchar(200) NULL,
    [email] nvarchar(200) NULL,
    [phone] nvarchar(50) NULL,
    [query] nvarchar(max) NULL,
    [queryTypeID] int NULL,
    [queryStatusID] int NULL,
    [isSeller] bit NOT NULL DEFAULT 0,
    [isBuyer] bit NOT NULL DEFAULT 0,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
