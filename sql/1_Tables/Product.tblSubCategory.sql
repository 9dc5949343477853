CREATE TABLE [Product].[tblSubCategory]
(
    [subCategoryID] int IDENTITY(1,1) PRIMARY KEY,
    [categoryID] int NOT NULL,
    [name] nvarchar(200) NULL,
    [description] nvarchar(max) NULL,
    [isActive] bit NOT NULL DEFAULT 1,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [createdBy] int NULL,
    [modifiedBy] int NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE(),
    [dateModified] datetime NULL
)
GO
INSERT INTO [Product].[tblSubCategory] ([categoryID], [name], [description]) VALUES (1, N'Biryani', N'Biryani dishes');
INSERT INTO [Product].[tblSubCategory] ([categoryID], [name], [description]) VALUES (2, N'Karahi', N'Karahi dishes');
INSERT INTO [Product].[tblSubCategory] ([categoryID], [name], [description]) VALUES (3, N'Tikka', N'Tikka and kebabs');
