CREATE TABLE [Product].[tblFoodCategory]
(
    [FoodCategoryID] int IDENTITY(1,1) PRIMARY KEY,
    [name] nvarchar(100) NOT NULL,
    [description] nvarchar(500) NULL,
    [isDeleted] bit NOT NULL DEFAULT 0
)
GO
INSERT INTO [Product].[tblFoodCategory] ([name], [description]) VALUES (N'Desi', N'Home-style local dishes');
INSERT INTO [Product].[tblFoodCategory] ([name], [description]) VALUES (N'Chinese', N'Chinese dishes');
INSERT INTO [Product].[tblFoodCategory] ([name], [description]) VALUES (N'Continental', N'Continental dishes');
INSERT INTO [Product].[tblFoodCategory] ([name], [description]) VALUES (N'Bakery', N'Breads, cakes and pastries');
