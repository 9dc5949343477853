CREATE TABLE [Product].[tblMealType]
(
    [mealTypeID] int IDENTITY(1,1) PRIMARY KEY,
    [mealID] int NOT NULL,
    [typeID] int NOT NULL,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
