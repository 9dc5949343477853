-- A buyer removes an item of one of their own open orders, with its meal's add-ons once no
-- other item of that meal is left; an order left with no items is removed too.
CREATE PROCEDURE [Product].[uspDeleteOrderItem]
    @pProfileID int,
    @pOrderItemID int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @orderID int
    DECLARE @mealID int
    SELECT @orderID = i.[orderID], @mealID = i.[mealID]
    FROM [Product].[tblOrderItem] i
    INNER JOIN [Product].[tblOrder] o ON o.[orderID] = i.[orderID]
    WHERE i.[orderItemID] = @pOrderItemID AND i.[isDeleted] = 0
        AND o.[buyerProfileID] = @pProfileID AND o.[isCheckedOut] = 0 AND o.[isDeleted] = 0

    IF @orderID IS NULL
        RETURN

    UPDATE [Product].[tblOrderItem] SET [isDeleted] = 1, [dateModified] = GETDATE() WHERE [orderItemID] = @pOrderItemID

    IF NOT EXISTS (SELECT 1 FROM [Product].[tblOrderItem] WHERE [orderID] = @orderID AND [mealID] = @mealID AND [isDeleted] = 0)
        UPDATE [Product].[tblOrderAddOns] SET [isDeleted] = 1 WHERE [orderID] = @orderID AND [mealID] = @mealID

    IF NOT EXISTS (SELECT 1 FROM [Product].[tblOrderItem] WHERE [orderID] = @orderID AND [isDeleted] = 0)
        UPDATE [Product].[tblOrder] SET [isDeleted] = 1, [dateModified] = GETDATE() WHERE [orderID] = @orderID
END
GO
