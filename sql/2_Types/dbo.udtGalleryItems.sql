CREATE TYPE [dbo].[udtGalleryItems] AS TABLE
(
    [galleryID] int NULL,
    [filename] nvarchar(500) NULL,
    [isActive] bit NULL,
    [isDeleted] bit NULL
)
GO
