CREATE TABLE [Profile].[tblPackage]
(
    [PackageID] int IDENTITY(1,1) PRIMARY KEY,
    [SellerID] int NULL,
    [PackageType] int NULL,
    [NoOfMeals] int NULL,
    [Name] nvarchar(200) NULL,
    [description] nvarchar(max) NULL,
    [PackageDate] datetime NULL,
    [Price] decimal(18,2) NULL,
    [Image] nvarchar(500) NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
