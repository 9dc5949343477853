-- The buyer's ten latest placed orders.
CREATE PROCEDURE [Profile].[uspGetBuyerDashboardOrders]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 10 o.[orderID], o.[OrderNumber] AS orderNumber, o.[sellerProfileID], s.[displayTitle], s.[FolderID] AS folderID, o.[orderDate],
        o.[deliveryDate], o.[quantity], o.[price], o.[orderLastStatusID], st.[status], o.[lastStatusDate], ISNULL(o.[ratingID], 1) AS ratingID
    FROM [Product].[tblOrder] o
    LEFT JOIN [Profile].[tblSeller] s ON s.[profileID] = o.[sellerProfileID]
    LEFT JOIN [Lookup].[tblOrderStatus] st ON st.[orderStatusID] = o.[orderLastStatusID]
    WHERE o.[buyerProfileID] = @pProfileID AND o.[isCheckedOut] = 1 AND o.[isDeleted] = 0
    ORDER BY o.[orderDate] DESC, o.[orderID] DESC
END
GO
