CREATE TABLE [Product].[tblGallery]
(
    [galleryID] int IDENTITY(1,1) PRIMARY KEY,
    [galleryTypeID] int NULL,
    [sellerID] int NULL,
    [mealID] int NULL,
    [dealID] int NULL,
    [title] nvarchar(200) NULL,
    [filename] nvarchar(500) NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
