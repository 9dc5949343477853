CREATE TABLE [Profile].[tblOffer]
(
    [OfferID] int IDENTITY(1,1) PRIMARY KEY,
    [OfferTypeID] int NULL,
    [SellerID] int NULL,
    [title] nvarchar(200) NULL,
    [Description] nvarchar(max) NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [Duration] int NULL,
    [DiscountPrice] int NULL,
    [IsCoupin] bit NOT NULL DEFAULT 0,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
