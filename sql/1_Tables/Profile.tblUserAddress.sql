CREATE TABLE [Profile].[tblUserAddress] (
    [addressID] INT IDENTITY(1,1) PRIMARY KEY,
    [profileID] INT NOT NULL,
    [addressTypeID] INT NOT NULL DEFAULT 1,
    [countryID] INT NULL,
    [cityID] INT NULL,
    [postalCode] NVARCHAR(50) NULL,
    [address] NVARCHAR(500) NULL,
    [isActive] BIT NOT NULL DEFAULT 1,
    [isDeleted] BIT NOT NULL DEFAULT 0,
    [dateCreated] DATETIME NOT NULL DEFAULT GETDATE(),
    [dateModified] DATETIME NULL
)
