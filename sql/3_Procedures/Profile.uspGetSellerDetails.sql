-- A seller as buyers see them: the seller, their active meals, the meal types of those meals
-- (each meal's own type and the types kept for it in Product.tblMealType),
-- and their active deals that have not expired.
CREATE PROCEDURE [Profile].[uspGetSellerDetails]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.[sellerID], s.[profileID], s.[displayTitle], s.[description], s.[logo], s.[bannarPhoto], s.[FolderID],
        u.[firstName], u.[lastName], u.[email], s.[workPhone], ISNULL(a.[address], s.[PickupAddress]) AS address, c.[city],
        s.[FoodCategory], s.[avgRating], s.[ratedCount], s.[dateCreated]
    FROM [Profile].[tblSeller] s
    INNER JOIN [Profile].[tblUser] u ON u.[profileID] = s.[profileID]
    LEFT JOIN [Profile].[tblUserAddress] a ON a.[profileID] = s.[profileID] AND a.[addressTypeID] = 4 AND a.[isDeleted] = 0
    LEFT JOIN [Lookup].[tblCity] c ON c.[cityID] = a.[cityID]
    WHERE s.[profileID] = @pProfileID AND s.[isDeleted] = 0 AND u.[isDeleted] = 0

    SELECT m.[mealID], m.[profileID], m.[title], m.[description], m.[photo], m.[serving], m.[price], m.[Weight],
        m.[mealTypeID], m.[categoryID], m.[Category] AS category, m.[CookingTime], m.[DeliveryTime], m.[TimeFrom], m.[TimeTo],
        m.[monday], m.[tuesday], m.[wednesday], m.[thursday], m.[friday], m.[saturday], m.[sunday],
        m.[isFeature], m.[isSpeciality]
    FROM [Product].[tblMeal] m
    WHERE m.[profileID] = @pProfileID AND m.[isActive] = 1 AND m.[isDeleted] = 0
    ORDER BY m.[mealID]

    SELECT t.[mealTypeID], t.[mealType]
    FROM [Lookup].[tblMealType] t
    WHERE t.[isDeleted] = 0 AND EXISTS (SELECT 1 FROM [Product].[tblMeal] m
        WHERE m.[profileID] = @pProfileID AND m.[isActive] = 1 AND m.[isDeleted] = 0 AND (m.[mealTypeID] = t.[mealTypeID]
            OR EXISTS (SELECT 1 FROM [Product].[tblMealType] mt WHERE mt.[mealID] = m.[mealID] AND mt.[typeID] = t.[mealTypeID] AND mt.[isDeleted] = 0)))
    ORDER BY t.[mealTypeID]

    SELECT d.[dealID], d.[profileID], d.[title], d.[description], d.[photo], d.[serving], d.[price] AS Price, d.[Weight],
        d.[mealTypeID], d.[Category] AS category, d.[CookingTime], d.[DeliveryTime], d.[TimeFrom], d.[TimeTo], d.[ExpiryDate],
        d.[isDealOftheDay]
    FROM [Product].[tblDeal] d
    WHERE d.[profileID] = @pProfileID AND d.[isActive] = 1 AND d.[isDeleted] = 0
        AND (d.[ExpiryDate] IS NULL OR d.[ExpiryDate] >= CONVERT(date, GETDATE()))
    ORDER BY d.[dealID]
END
GO
