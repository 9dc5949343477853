CREATE TYPE [dbo].[udtOrderItems] AS TABLE
(
    [mealID] int NULL,
    [dealID] int NULL,
    [quantity] int NULL,
    [comment] nvarchar(max) NULL
)
GO
