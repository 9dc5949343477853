CREATE TABLE [Profile].[tblSellerAddressHistory]
(
    [historyID] int IDENTITY(1,1) PRIMARY KEY,
    [profileID] int NOT NULL,
    [addressTypeID] int NULL,
    [countryID] int NULL,
    [cityID] int NULL,
    [postalCode] nvarchar(50) NULL,
    [address] nvarchar(500) NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
