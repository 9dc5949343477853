-- A buyer removes one of their own open orders.
CREATE PROCEDURE [Product].[uspDeleteOrder]
    @pProfileID int,
    @pOrderID int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblOrder] SET [isDeleted] = 1, [dateModified] = GETDATE()
    WHERE [orderID] = @pOrderID AND [buyerProfileID] = @pProfileID AND [isCheckedOut] = 0 AND [isDeleted] = 0
END
GO
