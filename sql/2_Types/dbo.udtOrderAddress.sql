CREATE TYPE [dbo].[udtOrderAddress] AS TABLE
(
    [orderID] int NULL,
    [price] nvarchar(50) NULL,
    [comment] nvarchar(1000) NULL
)
GO
