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
INSERT INTO [Lookup].[tblAddOns] ([subCategoryID], [name], [price]) VALUES (1, N'Raita', N'40');
INSERT INTO [Lookup].[tblAddOns] ([subCategoryID], [name], [price]) VALUES (1, N'Salad', N'60');
INSERT INTO [Lookup].[tblAddOns] ([subCategoryID], [name], [price]) VALUES (2, N'Naan', N'20');
INSERT INTO [Lookup].[tblAddOns] ([subCategoryID], [name], [price]) VALUES (2, N'Extra gravy', N'80');
