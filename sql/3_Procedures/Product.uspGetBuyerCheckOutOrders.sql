-- The buyer's open orders for one day, then their add-ons, then their items.
CREATE PROCEDURE [Product].[uspGetBuyerCheckOutOrders]
    @pBuyerID int,
    @pOrderDate datetime
AS
BEGIN
    SET NOCOUNT ON;
    SELECT o.[orderID], o.[OrderNumber] AS orderNumber, o.[sellerProfileID], o.[buyerProfileID], s.[displayTitle], s.[FolderID] AS folderID,
        u.[firstName] + ' ' + u.[lastName] AS seller, o.[orderDate], o.[deliveryAddress], o.[quantity], o.[comment], o.[price]
    FROM [Product].[tblOrder] o
    LEFT JOIN [Profile].[tblSeller] s ON s.[profileID] = o.[sellerProfileID]
    LEFT JOIN [Profile].[tblUser] u ON u.[profileID] = o.[sellerProfileID]
    WHERE o.[buyerProfileID] = @pBuyerID AND CONVERT(date, o.[orderDate]) = CONVERT(date, @pOrderDate)
        AND o.[isCheckedOut] = 0 AND o.[isDeleted] = 0
    ORDER BY o.[orderID]

    SELECT a.[orderAddOnID], a.[orderID], a.[mealID], a.[optionID]
    FROM [Product].[tblOrderAddOns] a
    INNER JOIN [Product].[tblOrder] o ON o.[orderID] = a.[orderID]
    WHERE o.[buyerProfileID] = @pBuyerID AND CONVERT(date, o.[orderDate]) = CONVERT(date, @pOrderDate)
        AND o.[isCheckedOut] = 0 AND o.[isDeleted] = 0 AND a.[isDeleted] = 0
    ORDER BY a.[orderAddOnID]

    SELECT i.[orderItemID], i.[orderID], i.[mealID], i.[dealID], i.[title], i.[quantity], i.[price], i.[Weight], i.[comment],
        ISNULL(m.[photo], d.[photo]) AS photo
    FROM [Product].[tblOrderItem] i
    INNER JOIN [Product].[tblOrder] o ON o.[orderID] = i.[orderID]
    LEFT JOIN [Product].[tblMeal] m ON m.[mealID] = i.[mealID]
    LEFT JOIN [Product].[tblDeal] d ON d.[dealID] = i.[dealID]
    WHERE o.[buyerProfileID] = @pBuyerID AND CONVERT(date, o.[orderDate]) = CONVERT(date, @pOrderDate)
        AND o.[isCheckedOut] = 0 AND o.[isDeleted] = 0 AND i.[isDeleted] = 0
    ORDER BY i.[orderItemID]
END
GO
