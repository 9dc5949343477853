CREATE TABLE [Product].[tblOrderAddOns]
(
    [orderAddOnID] int IDENTITY(1,1) PRIMARY KEY,
    [orderID] int NOT NULL,
    [mealID] int NULL,
    [optionID] int NOT NULL,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
