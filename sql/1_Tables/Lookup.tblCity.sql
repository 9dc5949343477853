CREATE TABLE [Lookup].[tblCity] (
    [cityID] INT IDENTITY(1,1) PRIMARY KEY,
    [countryID] INT NOT NULL,
    [city] NVARCHAR(100) NOT NULL,
    [isActive] BIT NOT NULL DEFAULT 1,
    [isDeleted] BIT NOT NULL DEFAULT 0
)
GO
INSERT INTO [Lookup].[tblCity] ([countryID], [city]) VALUES (1, N'Karachi')
INSERT INTO [Lookup].[tblCity] ([countryID], [city]) VALUES (1, N'Lahore')
INSERT INTO [Lookup].[tblCity] ([countryID], [city]) VALUES (1, N'Islamabad')
INSERT INTO [Lookup].[tblCity] ([countryID], [city]) VALUES (2, N'Dubai')
