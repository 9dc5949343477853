-- The seller's deals, active or not, newest first, with their item count and how many placed
-- orders hold each.
CREATE PROCEDURE [Profile].[uspGetSellerDashboardDeals]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.[dealID], d.[profileID], d.[title], d.[photo], d.[price] AS Price, d.[serving], d.[Category] AS category,
        d.[ExpiryDate], d.[isDealOftheDay], d.[isActive], d.[dateCreated],
        (SELECT COUNT(1) FROM [Product].[tblDealItem] di WHERE di.[dealID] = d.[dealID] AND di.[isDeleted] = 0) AS itemCount,
        (SELECT COUNT(1) FROM [Product].[tblOrderItem] oi
         INNER JOIN [Product].[tblOrder] o ON o.[orderID] = oi.[orderID]
         WHERE oi.[dealID] = d.[dealID] AND oi.[isDeleted] = 0 AND o.[isDeleted] = 0 AND o.[isCheckedOut] = 1) AS orderCount
    FROM [Product].[tblDeal] d
    WHERE d.[profileID] = @pProfileID AND d.[isDeleted] = 0
    ORDER BY d.[dateCreated] DESC, d.[dealID] DESC
END
GO
