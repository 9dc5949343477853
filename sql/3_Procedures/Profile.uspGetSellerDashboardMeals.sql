-- The seller's meals, active or not, newest first, with how many placed orders hold each.
CREATE PROCEDURE [Profile].[uspGetSellerDashboardMeals]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT m.[mealID], m.[profileID], m.[title], m.[photo], m.[price], m.[serving], m.[mealTypeID], t.[mealType],
        m.[Category] AS category, m.[isFeature], m.[isSpeciality], m.[isActive], m.[dateCreated],
        (SELECT COUNT(1) FROM [Product].[tblOrderItem] oi
         INNER JOIN [Product].[tblOrder] o ON o.[orderID] = oi.[orderID]
         WHERE oi.[mealID] = m.[mealID] AND oi.[isDeleted] = 0 AND o.[isDeleted] = 0 AND o.[isCheckedOut] = 1) AS orderCount
    FROM [Product].[tblMeal] m
    LEFT JOIN [Lookup].[tblMealType] t ON t.[mealTypeID] = m.[mealTypeID]
    WHERE m.[profileID] = @pProfileID AND m.[isDeleted] = 0
    ORDER BY m.[dateCreated] DESC, m.[mealID] DESC
END
GO
