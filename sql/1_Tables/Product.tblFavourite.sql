CREATE TABLE [Product].[tblFavourite]
(
    [favouriteID] int IDENTITY(1,1) PRIMARY KEY,
    [buyerID] int NOT NULL,
    [sellerID] int NOT NULL,
    [isActive] bit NOT NULL DEFAULT 1,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE(),
    [dateModified] datetime NULL
)
GO
