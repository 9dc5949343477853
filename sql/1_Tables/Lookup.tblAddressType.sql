CREATE TABLE [Lookup].[tblAddressType] (
    [addressTypeID] INT IDENTITY(1,1) PRIMARY KEY,
    [addressType] NVARCHAR(50) NOT NULL,
    [isActive] BIT NOT NULL DEFAULT 1,
    [isDeleted] BIT NOT NULL DEFAULT 0,
    [dateCreated] DATETIME NOT NULL DEFAULT GETDATE()
)
GO
INSERT INTO [Lookup].[tblAddressType] ([addressType]) VALUES (N'Home')
INSERT INTO [Lookup].[tblAddressType] ([addressType]) VALUES (N'Office')
INSERT INTO [Lookup].[tblAddressType] ([addressType]) VALUES (N'Other')
INSERT INTO [Lookup].[tblAddressType] ([addressType]) VALUES (N'Shop')
INSERT INTO [Lookup].[tblAddressType] ([addressType]) VALUES (N'Delivery')
