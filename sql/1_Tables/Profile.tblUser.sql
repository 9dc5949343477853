CREATE TABLE [Profile].[tblUser]
(
    [profileID] int IDENTITY(1,1) PRIMARY KEY,
    [username] nvarchar(200) NULL,
    [password] nvarchar(200) NULL,
    [isGoogle] bit NOT NULL DEFAULT 0,
    [isFacebook] bit NOT NULL DEFAULT 0,
    [token] nvarchar(max) NULL,
    [firstName] nvarchar(100) NULL,
    [middleName] nvarchar(100) NULL,
    [lastName] nvarchar(100) NULL,
    [mobile] nvarchar(50) NULL,
    [phoneNumber] nvarchar(50) NULL,
    [titleID] int NULL,
    [genderID] int NULL,
    [maritalStatusID] int NULL,
    [DOB] datetime NULL,
    [profilePhoto] nvarchar(500) NULL,
    [email] nvarchar(200) NULL,
    [countryID] int NULL,
    [isSeller] bit NOT NULL DEFAULT 0,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [modifiedBy] int NULL,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE(),
    [folderID] nvarchar(100) NULL
)
GO
