-- The order, its status history (oldest first), then its items.
CREATE PROCEDURE [Product].[uspGetOrderByID]
    @pOrderID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT o.[orderID], o.[OrderNumber] AS orderNumber, o.[sellerProfileID], o.[buyerProfileID], s.[displayTitle], s.[FolderID] AS folderID,
        su.[firstName] + ' ' + su.[lastName] AS seller, bu.[firstName] + ' ' + bu.[lastName] AS buyer, o.[orderDate], o.[deliveryDate],
        o.[deliveryAddress], o.[quantity], ISNULL(o.[ratingID], 1) AS ratingID, ISNULL(r.[ratingNumber], 0) AS rate, o.[comment],
        o.[orderLastStatusID], st.[status], o.[lastStatusDate], o.[price], o.[paymentDone], o.[recieptNumber], o.[PaymentMethodID],
        o.[PaymentTypeID], o.[isCheckedOut], o.[isActive], o.[isDeleted], o.[dateCreated]
    FROM [Product].[tblOrder] o
    LEFT JOIN [Profile].[tblSeller] s ON s.[profileID] = o.[sellerProfileID]
    LEFT JOIN [Profile].[tblUser] su ON su.[profileID] = o.[sellerProfileID]
    LEFT JOIN [Profile].[tblUser] bu ON bu.[profileID] = o.[buyerProfileID]
    LEFT JOIN [Lookup].[tblRating] r ON r.[ratingID] = o.[ratingID]
    LEFT JOIN [Lookup].[tblOrderStatus] st ON st.[orderStatusID] = o.[orderLastStatusID]
    WHERE o.[orderID] = @pOrderID

    SELECT h.[orderStatusID], h.[orderStatusTypeID] AS statusID, st.[status] AS statusName, ISNULL(h.[statusDate], h.[dateCreated]) AS statusDate, h.[ModifiedBy]
    FROM [Product].[tblOrderStatus] h
    LEFT JOIN [Lookup].[tblOrderStatus] st ON st.[orderStatusID] = h.[orderStatusTypeID]
    WHERE h.[orderID] = @pOrderID AND h.[isDeleted] = 0
    ORDER BY h.[orderStatusID]

    SELECT i.[orderItemID], i.[orderID], i.[mealID], i.[dealID], i.[title], i.[quantity], i.[price], i.[Weight], i.[comment],
        ISNULL(m.[photo], d.[photo]) AS photo
    FROM [Product].[tblOrderItem] i
    LEFT JOIN [Product].[tblMeal] m ON m.[mealID] = i.[mealID]
    LEFT JOIN [Product].[tblDeal] d ON d.[dealID] = i.[dealID]
    WHERE i.[orderID] = @pOrderID AND i.[isDeleted] = 0
    ORDER BY i.[orderItemID]
END
GO
