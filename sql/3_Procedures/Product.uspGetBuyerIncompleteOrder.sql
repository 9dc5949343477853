CREATE PROCEDURE [Product].[uspGetBuyerIncompleteOrder]
    @pBuyerID int,
    @pSellerID int,
    @pOrderDate datetime
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 o.[orderID], o.[OrderNumber] AS orderNumber, o.[sellerProfileID], o.[buyerProfileID], o.[orderDate],
        o.[deliveryAddress], o.[quantity], o.[comment], o.[price]
    FROM [Product].[tblOrder] o
    WHERE o.[buyerProfileID] = @pBuyerID AND o.[sellerProfileID] = @pSellerID
        AND CONVERT(date, o.[orderDate]) = CONVERT(date, @pOrderDate)
        AND o.[isCheckedOut] = 0 AND o.[isDeleted] = 0
    ORDER BY o.[orderID] DESC
END
GO
