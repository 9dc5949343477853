CREATE TABLE [Product].[tblOrderItem]
(
    [orderItemID] int IDENTITY(1,1) PRIMARY KEY,
    [orderID] int NULL,
    [mealID] int NULL,
    [dealID] int NULL,
    [PackageID] int NULL,
    [isPackage] bit NULL,
    [title] nvarchar(200) NULL,
    [quantity] int NULL,
    [price] nvarchar(50) NULL,
    [Weight] nvarchar(50) NULL,
    [comment] nvarchar(max) NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
