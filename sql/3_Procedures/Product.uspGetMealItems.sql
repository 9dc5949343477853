CREATE PROCEDURE [Product].[uspGetMealItems]
    @pSearchText nvarchar(200) = NULL,
    @pSellerID int = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10,
    @pCategoryID int = NULL,
    @pTitle nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pIsFeatured bit = NULL,
    @pIsSpeaciality bit = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT m.[mealID], m.[profileID], s.[displayTitle], m.[categoryID], m.[subCategoryID], m.[Category] AS category,
        m.[title], m.[description], m.[photo], m.[serving], m.[price], m.[isFeature], m.[isSpeciality],
        m.[isActive], m.[dateCreated], COUNT(1) OVER() AS TotalRecords
    FROM [Product].[tblMeal] m
    LEFT JOIN [Profile].[tblSeller] s ON s.[profileID] = m.[profileID]
    WHERE m.[isDeleted] = 0
        AND (@pSellerID IS NULL OR m.[profileID] = @pSellerID)
        AND (ISNULL(@pCategoryID, 0) = 0 OR m.[categoryID] = @pCategoryID
            OR ',' + m.[Category] + ',' LIKE '%,' + CONVERT(nvarchar(20), @pCategoryID) + ',%')
        AND (@pTitle IS NULL OR m.[title] LIKE '%' + @pTitle + '%')
        AND (@pIsFeatured IS NULL OR m.[isFeature] = @pIsFeatured)
        AND (@pIsSpeaciality IS NULL OR m.[isSpeciality] = @pIsSpeaciality)
        AND (@pSearchText IS NULL OR m.[title] LIKE '%' + @pSearchText + '%' OR m.[description] LIKE '%' + @pSearchText + '%'
            OR s.[displayTitle] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'title' AND @pSortColumnIndex = 'desc' THEN m.[title] END DESC,
        CASE WHEN @pSortColumn = 'title' THEN m.[title] END ASC,
        CASE WHEN @pSortColumn = 'displayTitle' AND @pSortColumnIndex = 'desc' THEN s.[displayTitle] END DESC,
        CASE WHEN @pSortColumn = 'displayTitle' THEN s.[displayTitle] END ASC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @pSortColumnIndex = 'desc' THEN m.[dateCreated] END DESC,
        CASE WHEN @pSortColumn = 'dateCreated' THEN m.[dateCreated] END ASC,
        CASE WHEN @pSortColumnIndex = 'desc' THEN m.[mealID] END DESC,
        m.[mealID] ASC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
