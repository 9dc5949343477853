-- Order.AddEditOrder names the first column orderID but fills it with the add-on's meal.
CREATE TYPE [dbo].[udtOrderAddOns] AS TABLE
(
    [mealID] int NULL,
    [optionID] int NULL
)
GO
