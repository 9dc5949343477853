CREATE TABLE [Lookup].[tblMealType]
(
    [mealTypeID] int PRIMARY KEY,
    [mealType] nvarchar(50) NOT NULL,
    [isDeleted] bit NOT NULL DEFAULT 0
)
GO
INSERT INTO [Lookup].[tblMealType] ([mealTypeID], [mealType]) VALUES (1, N'Breakfast');
INSERT INTO [Lookup].[tblMealType] ([mealTypeID], [mealType]) VALUES (2, N'Lunch');
INSERT INTO [Lookup].[tblMealType] ([mealTypeID], [mealType]) VALUES (3, N'Dinner');
INSERT INTO [Lookup].[tblMealType] ([mealTypeID], [mealType]) VALUES (4, N'Snacks');
