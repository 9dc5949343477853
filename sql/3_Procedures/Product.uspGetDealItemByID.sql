CREATE PROCEDURE [Product].[uspGetDealItemByID]
    @pDealID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.[itemID], i.[dealID], i.[mealID], m.[title], m.[price], m.[photo], i.[isDeleted]
    FROM [Product].[tblDealItem] i
    LEFT JOIN [Product].[tblMeal] m ON m.[mealID] = i.[mealID]
    WHERE i.[dealID] = @pDealID AND i.[isDeleted] = 0
    ORDER BY i.[itemID]
END
GO
