CREATE TABLE [Profile].[UserProfile]
(
    [UserOfferID] int IDENTITY(1,1) PRIMARY KEY,
    [ProfileID] int NULL,
    [OfferID] int NULL,
    [ExpiryDate] datetime NULL,
    [isExpired] bit NOT NULL DEFAULT 0,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
