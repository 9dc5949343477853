CREATE PROCEDURE [Product].[uspGetSellerMealItems]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [mealID], [profileID], [title], [price], [photo], [serving]
    FROM [Product].[tblMeal]
    WHERE [profileID] = @pProfileID AND [isDeleted] = 0 AND [isActive] = 1
    ORDER BY [title]
END
GO
