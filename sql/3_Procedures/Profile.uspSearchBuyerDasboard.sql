-- Active sellers of the country by seller name or title, address and an active meal of the
-- category (0 = any) whose title holds the meal text; NULL texts filter nothing.
CREATE PROCEDURE [Profile].[uspSearchBuyerDasboard]
    @pCatgoryID int = 0,
    @pSeller nvarchar(200) = NULL,
    @pAddress nvarchar(500) = NULL,
    @pMealTitle nvarchar(200) = NULL,
    @CountryID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.[sellerID], s.[profileID], s.[displayTitle], s.[description], s.[logo], s.[bannarPhoto], s.[FolderID],
        u.[firstName], u.[lastName], ISNULL(a.[address], s.[PickupAddress]) AS address, s.[avgRating], s.[ratedCount], s.[dateCreated]
    FROM [Profile].[tblSeller] s
    INNER JOIN [Profile].[tblUser] u ON u.[profileID] = s.[profileID]
    LEFT JOIN [Profile].[tblUserAddress] a ON a.[profileID] = s.[profileID] AND a.[addressTypeID] = 4 AND a.[isDeleted] = 0
    WHERE s.[isActive] = 1 AND s.[isDeleted] = 0 AND u.[isActive] = 1 AND u.[isDeleted] = 0
        AND ISNULL(a.[countryID], u.[countryID]) = @CountryID
        AND (@pSeller IS NULL OR s.[displayTitle] LIKE '%' + @pSeller + '%' OR u.[firstName] + ' ' + u.[lastName] LIKE '%' + @pSeller + '%')
        AND (@pAddress IS NULL OR a.[address] LIKE '%' + @pAddress + '%' OR s.[PickupAddress] LIKE '%' + @pAddress + '%')
        AND ((ISNULL(@pCatgoryID, 0) = 0 AND @pMealTitle IS NULL)
            OR EXISTS (SELECT 1 FROM [Product].[tblMeal] m
                       WHERE m.[profileID] = s.[profileID] AND m.[isActive] = 1 AND m.[isDeleted] = 0
                           AND (@pMealTitle IS NULL OR m.[title] LIKE '%' + @pMealTitle + '%')
                           AND (ISNULL(@pCatgoryID, 0) = 0 OR m.[categoryID] = @pCatgoryID
                               OR ',' + m.[Category] + ',' LIKE '%,' + CONVERT(nvarchar(20), @pCatgoryID) + ',%')))
    ORDER BY s.[displayTitle], s.[sellerID]
END
GO
