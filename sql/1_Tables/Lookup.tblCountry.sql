CREATE TABLE [Lookup].[tblCountry]
(
    [countryID] int PRIMARY KEY,
    [country] nvarchar(100) NOT NULL,
    [currency] nvarchar(20) NULL,
    [VAT] nvarchar(20) NULL,
    [commisionValue] nvarchar(20) NULL,
    [distanceUnitID] int NULL,
    [isHalal] bit NOT NULL DEFAULT 0,
    [dateActivated] datetime NULL,
    [modifiedBy] int NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0
)
GO
INSERT INTO [Lookup].[tblCountry] ([countryID], [country], [currency], [isHalal], [isActive]) VALUES (1, N'Pakistan', N'PKR', 1, 1);
INSERT INTO [Lookup].[tblCountry] ([countryID], [country], [currency], [isHalal], [isActive]) VALUES (2, N'United Arab Emirates', N'AED', 1, 1);
INSERT INTO [Lookup].[tblCountry] ([countryID], [country], [currency], [isHalal], [isActive]) VALUES (3, N'United Kingdom', N'GBP', 0, 1);
