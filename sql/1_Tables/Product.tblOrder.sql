CREATE TABLE [Product].[tblOrder]
(
    [orderID] int IDENTITY(1,1) PRIMARY KEY,
    [OrderNumber] int NULL,
    [sellerProfileID] int NULL,
    [buyerProfileID] int NULL,
    [orderDate] datetime NULL,
    [deliveryDate] datetime NULL,
    [deliveryAddress] nvarchar(500) NULL,
    [quantity] int NULL,
    [price] nvarchar(50) NULL,
    [ratingID] int NULL,
    [comment] nvarchar(max) NULL,
    [recieptNumber] nvarchar(100) NULL,
    [paymentDone] bit NOT NULL DEFAULT 0,
    [PaymentMethodID] int NULL,
    [PaymentTypeID] int NULL,
    [orderLastStatusID] int NULL,
    [lastStatusDate] datetime NULL,
    [PickupDate] datetime NULL,
    [PickupTime] datetime NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE(),
    [isCheckedOut] bit NOT NULL DEFAULT 1
)
GO
