CREATE TABLE [Product].[tblDealItem]
(
    [itemID] int IDENTITY(1,1) PRIMARY KEY,
    [dealID] int NULL,
    [mealID] int NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
