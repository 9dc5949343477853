CREATE TYPE [dbo].[udtDealItems] AS TABLE
(
    [itemID] int NULL,
    [dealID] int NULL,
    [mealID] int NULL,
    [isDeleted] bit NULL
)
GO
