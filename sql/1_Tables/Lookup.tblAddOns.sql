CREATE TABLE [Lookup].[tblAddOns]
(
    [optionID] int IDENTITY(1,1) PRIMARY KEY,
    [subCategoryID] int NOT NULL,
    [name] nvarchar(200) NOT NULL,
    [price] nvarchar(50) NULL,
    [isActive] bit NOT NULL DEFAULT 1,
    [isDeleted] bit NOT NULL DEFAULT 0
)
GO
INSERT INTO [Lookup].[tblAddOns] ([subCategoryID], [name], [price]) VALUES (1, N'Extra cheese', N'50')
INSERT INTO [Lookup].[tblAddOns] ([subCategoryID], [name], [price]) VALUES (1, N'Extra sauce', N'30')
INSERT INTO [Lookup].[tblAddOns] ([subCategoryID], [name], [price]) VALUES (2, N'Raita', N'40')
INSERT INTO [Lookup].[tblAddOns] ([subCategoryID], [name], [price]) VALUES (2, N'Salad', N'60')
GO
