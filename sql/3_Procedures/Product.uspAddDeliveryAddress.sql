-- Checks out the open orders listed in @pOrderAddress: each takes the one delivery address and
-- its own row's price and comment (the call's @pPrice and @pComment where its row has none), and
-- its first status in the history. Returns how many orders were checked out.
CREATE PROCEDURE [Product].[uspAddDeliveryAddress]
    @pDeliveryAddress nvarchar(500) = NULL,
    @pComment nvarchar(max) = NULL,
    @pPrice nvarchar(50) = NULL,
    @pOrderAddress [dbo].[udtOrderAddress] READONLY
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @count int
    SELECT @count = COUNT(1) FROM [Product].[tblOrder]
    WHERE [orderID] IN (SELECT [orderID] FROM @pOrderAddress) AND [isCheckedOut] = 0 AND [isDeleted] = 0

    INSERT INTO [Product].[tblOrderStatus] ([orderID], [orderStatusTypeID], [ModifiedBy], [isActive], [isDeleted], [statusDate], [dateModified], [dateCreated])
    SELECT [orderID], [orderLastStatusID], [buyerProfileID], 1, 0, GETDATE(), GETDATE(), GETDATE() FROM [Product].[tblOrder]
    WHERE [orderID] IN (SELECT [orderID] FROM @pOrderAddress) AND [isCheckedOut] = 0 AND [isDeleted] = 0

    UPDATE [Product].[tblOrder]
    SET [deliveryAddress] = ISNULL(@pDeliveryAddress, [deliveryAddress]),
        [price] = ISNULL((SELECT MAX(a.[price]) FROM @pOrderAddress a WHERE a.[orderID] = [tblOrder].[orderID]), ISNULL(@pPrice, [price])),
        [comment] = ISNULL((SELECT MAX(a.[comment]) FROM @pOrderAddress a WHERE a.[orderID] = [tblOrder].[orderID]), ISNULL(@pComment, [comment])),
        [isCheckedOut] = 1, [lastStatusDate] = GETDATE(), [dateModified] = GETDATE()
    WHERE [orderID] IN (SELECT [orderID] FROM @pOrderAddress) AND [isCheckedOut] = 0 AND [isDeleted] = 0

    SELECT @count AS Result
END
GO
