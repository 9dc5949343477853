CREATE TYPE [dbo].[udtOrderAddress] AS TABLE
(
    [orderID] int NULL,
    [price] nvarchar(50) NULL,
    [comment] nvarchar(max) NULL
)
GO
