CREATE TYPE [dbo].[udtUserAddress] AS TABLE
(
    [addressTypeID] int NULL,
    [countryID] int NULL,
    [cityID] int NULL,
    [postalCode] nvarchar(20) NULL,
    [address] nvarchar(500) NULL
)
GO
