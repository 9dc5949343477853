CREATE TABLE [Profile].[packageSubscription]
(
    [PackageSubscriptionID] int IDENTITY(1,1) PRIMARY KEY,
    [ProfileID] int NULL,
    [PackageID] int NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
