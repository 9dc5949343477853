CREATE TABLE [Product].[tblOrderStatus]
(
    [orderStatusID] int IDENTITY(1,1) PRIMARY KEY,
    [orderID] int NULL,
    [orderStatusTypeID] int NULL,
    [ModifiedBy] int NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE(),
    [statusDate] datetime NULL
)
GO
