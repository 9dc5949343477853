CREATE PROCEDURE [Product].[uspGetDealByID]
    @pDealID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.[dealID], d.[profileID], s.[displayTitle], d.[title], d.[description], d.[photo], d.[serving],
        d.[price] AS Price, d.[isFeatured], d.[isDealOftheDay], d.[isActive], d.[modifiedBy], d.[dateCreated]
    FROM [Product].[tblDeal] d
    LEFT JOIN [Profile].[tblSeller] s ON s.[profileID] = d.[profileID]
    WHERE d.[dealID] = @pDealID AND d.[isDeleted] = 0

    SELECT i.[itemID], i.[dealID], i.[mealID], m.[title], m.[price], m.[photo], i.[isDeleted]
    FROM [Product].[tblDealItem] i
    LEFT JOIN [Product].[tblMeal] m ON m.[mealID] = i.[mealID]
    WHERE i.[dealID] = @pDealID AND i.[isDeleted] = 0
    ORDER BY i.[itemID]
END
GO
