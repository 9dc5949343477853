CREATE TYPE [dbo].[udtMealTypes] AS TABLE
(
    [mealTypeID] int NULL,
    [typeID] int NULL,
    [isDeleted] bit NULL
)
GO
