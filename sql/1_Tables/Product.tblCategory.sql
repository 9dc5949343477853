CREATE TABLE [Product].[tblCategory]
(
    [categoryID] int IDENTITY(1,1) PRIMARY KEY,
    [name] nvarchar(200) NOT NULL,
    [description] nvarchar(max) NULL,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [isActive] bit NOT NULL DEFAULT 1,
    [createdBy] int NULL,
    [modifiedBy] int NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE(),
    [dateModified] datetime NULL
)
GO
INSERT INTO [Product].[tblCategory] ([name], [description]) VALUES (N'Rice', N'Biryani, pulao and other rice dishes');
INSERT INTO [Product].[tblCategory] ([name], [description]) VALUES (N'Curry', N'Curries and gravies');
INSERT INTO [Product].[tblCategory] ([name], [description]) VALUES (N'BBQ', N'Grilled and barbecued food');
INSERT INTO [Product].[tblCategory] ([name], [description]) VALUES (N'Desserts', N'Sweets and desserts');
INSERT INTO [Product].[tblCategory] ([name], [description]) VALUES (N'Beverages', N'Drinks');
