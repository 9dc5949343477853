CREATE PROCEDURE [Product].[uspGetMealItemByID]
    @pMealID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT m.[mealID], m.[profileID], s.[displayTitle], m.[categoryID], m.[subCategoryID], m.[Category] AS category,
        m.[title], m.[description], m.[photo], m.[serving], m.[price], m.[isFeature], m.[isSpeciality], m.[isActive],
        m.[monday], m.[tuesday], m.[wednesday], m.[thursday], m.[friday], m.[saturday], m.[sunday],
        m.[modifiedBy], m.[dateCreated]
    FROM [Product].[tblMeal] m
    LEFT JOIN [Profile].[tblSeller] s ON s.[profileID] = m.[profileID]
    WHERE m.[mealID] = @pMealID AND m.[isDeleted] = 0

    SELECT mt.[mealTypeID], mt.[typeID], lt.[mealType], mt.[isDeleted]
    FROM [Product].[tblMealType] mt
    LEFT JOIN [Lookup].[tblMealType] lt ON lt.[mealTypeID] = mt.[typeID]
    WHERE mt.[mealID] = @pMealID AND mt.[isDeleted] = 0
    ORDER BY mt.[mealTypeID]

    SELECT g.[galleryID], g.[galleryTypeID], g.[sellerID], g.[mealID], g.[title], g.[filename], g.[isActive], g.[isDeleted]
    FROM [Product].[tblGallery] g
    WHERE g.[mealID] = @pMealID AND g.[isDeleted] = 0
    ORDER BY g.[galleryID]

    SELECT a.[optionID], a.[subCategoryID], a.[name], a.[price]
    FROM [Lookup].[tblAddOns] a
    WHERE a.[isActive] = 1 AND a.[isDeleted] = 0
        AND a.[subCategoryID] = (SELECT m.[subCategoryID] FROM [Product].[tblMeal] m WHERE m.[mealID] = @pMealID)
    ORDER BY a.[optionID]
END
GO
