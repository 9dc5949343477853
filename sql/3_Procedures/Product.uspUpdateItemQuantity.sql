-- @pPrice is the item's new price and @pTotalPrice its order's new total. Only an item of an
-- open order takes a quantity, and only one of at least 1: 1 when done, else 0.
CREATE PROCEDURE [Product].[uspUpdateItemQuantity]
    @pOrderItemID int,
    @pPrice nvarchar(50) = NULL,
    @pTotalPrice nvarchar(50) = NULL,
    @pQuantity int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @orderID int
    SELECT @orderID = i.[orderID]
    FROM [Product].[tblOrderItem] i
    INNER JOIN [Product].[tblOrder] o ON o.[orderID] = i.[orderID]
    WHERE i.[orderItemID] = @pOrderItemID AND i.[isDeleted] = 0 AND o.[isCheckedOut] = 0 AND o.[isDeleted] = 0

    IF @orderID IS NULL OR @pQuantity IS NULL OR @pQuantity < 1
    BEGIN
        SELECT 0 AS Result
        RETURN
    END

    UPDATE [Product].[tblOrderItem]
    SET [quantity] = @pQuantity, [price] = ISNULL(@pPrice, [price]), [dateModified] = GETDATE()
    WHERE [orderItemID] = @pOrderItemID
    UPDATE [Product].[tblOrder] SET [price] = ISNULL(@pTotalPrice, [price]), [dateModified] = GETDATE() WHERE [orderID] = @orderID

    SELECT 1 AS Result
END
GO
