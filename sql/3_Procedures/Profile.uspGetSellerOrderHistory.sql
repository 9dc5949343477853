-- The seller's (@pProfileID) placed orders, with GetAllOrders' filters.
CREATE PROCEDURE [Profile].[uspGetSellerOrderHistory]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10,
    @pRatingID int = NULL,
    @pProfileID int,
    @pBuyerID int = NULL,
    @pOrderStatusID int = NULL,
    @pOrderDate datetime = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT o.[orderID], o.[OrderNumber] AS orderNumber, o.[sellerProfileID], o.[buyerProfileID], s.[displayTitle], s.[FolderID] AS folderID,
        su.[firstName] + ' ' + su.[lastName] AS seller, bu.[firstName] + ' ' + bu.[lastName] AS buyer, o.[orderDate], o.[deliveryDate],
        o.[deliveryAddress], o.[quantity], ISNULL(o.[ratingID], 1) AS ratingID, ISNULL(r.[ratingNumber], 0) AS rate, o.[comment],
        o.[orderLastStatusID], st.[status], o.[lastStatusDate], o.[price], o.[paymentDone], o.[recieptNumber], o.[isActive],
        COUNT(1) OVER() AS TotalRecords
    FROM [Product].[tblOrder] o
    LEFT JOIN [Profile].[tblSeller] s ON s.[profileID] = o.[sellerProfileID]
    LEFT JOIN [Profile].[tblUser] su ON su.[profileID] = o.[sellerProfileID]
    LEFT JOIN [Profile].[tblUser] bu ON bu.[profileID] = o.[buyerProfileID]
    LEFT JOIN [Lookup].[tblRating] r ON r.[ratingID] = o.[ratingID]
    LEFT JOIN [Lookup].[tblOrderStatus] st ON st.[orderStatusID] = o.[orderLastStatusID]
    WHERE o.[isDeleted] = 0 AND o.[isCheckedOut] = 1
        AND o.[sellerProfileID] = @pProfileID
        AND (ISNULL(@pBuyerID, 0) = 0 OR o.[buyerProfileID] = @pBuyerID)
        AND (ISNULL(@pOrderStatusID, 0) = 0 OR o.[orderLastStatusID] = @pOrderStatusID)
        AND (ISNULL(@pRatingID, 0) = 0 OR o.[ratingID] = @pRatingID)
        AND (@pOrderDate IS NULL OR CONVERT(date, o.[orderDate]) = CONVERT(date, @pOrderDate))
        AND (@pSearchText IS NULL OR CONVERT(nvarchar(20), o.[OrderNumber]) LIKE '%' + @pSearchText + '%'
            OR s.[displayTitle] LIKE '%' + @pSearchText + '%' OR su.[firstName] + ' ' + su.[lastName] LIKE '%' + @pSearchText + '%'
            OR bu.[firstName] + ' ' + bu.[lastName] LIKE '%' + @pSearchText + '%' OR o.[deliveryAddress] LIKE '%' + @pSearchText + '%'
            OR st.[status] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'orderNumber' AND @pSortColumnIndex = 'desc' THEN o.[OrderNumber] END DESC,
        CASE WHEN @pSortColumn = 'orderNumber' THEN o.[OrderNumber] END ASC,
        CASE WHEN @pSortColumn = 'orderDate' AND @pSortColumnIndex = 'desc' THEN o.[orderDate] END DESC,
        CASE WHEN @pSortColumn = 'orderDate' THEN o.[orderDate] END ASC,
        CASE WHEN @pSortColumn = 'seller' AND @pSortColumnIndex = 'desc' THEN s.[displayTitle] END DESC,
        CASE WHEN @pSortColumn = 'seller' THEN s.[displayTitle] END ASC,
        CASE WHEN @pSortColumn = 'buyer' AND @pSortColumnIndex = 'desc' THEN bu.[firstName] + ' ' + bu.[lastName] END DESC,
        CASE WHEN @pSortColumn = 'buyer' THEN bu.[firstName] + ' ' + bu.[lastName] END ASC,
        CASE WHEN @pSortColumn = 'status' AND @pSortColumnIndex = 'desc' THEN st.[status] END DESC,
        CASE WHEN @pSortColumn = 'status' THEN st.[status] END ASC,
        CASE WHEN @pSortColumnIndex = 'asc' THEN o.[orderID] END ASC,
        o.[orderID] DESC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
