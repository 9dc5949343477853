CREATE PROCEDURE [Product].[uspGetSubCategories]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.[subCategoryID], s.[categoryID], c.[name] AS categoryName, s.[name], s.[description],
        s.[isActive], s.[dateCreated], COUNT(1) OVER() AS TotalRecords
    FROM [Product].[tblSubCategory] s
    INNER JOIN [Product].[tblCategory] c ON c.[categoryID] = s.[categoryID] AND c.[isDeleted] = 0
    WHERE s.[isDeleted] = 0
        AND (@pSearchText IS NULL OR s.[name] LIKE '%' + @pSearchText + '%' OR s.[description] LIKE '%' + @pSearchText + '%'
            OR c.[name] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'name' AND @pSortColumnIndex = 'desc' THEN s.[name] END DESC,
        CASE WHEN @pSortColumn = 'name' THEN s.[name] END ASC,
        CASE WHEN @pSortColumn = 'categoryName' AND @pSortColumnIndex = 'desc' THEN c.[name] END DESC,
        CASE WHEN @pSortColumn = 'categoryName' THEN c.[name] END ASC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @pSortColumnIndex = 'desc' THEN s.[dateCreated] END DESC,
        CASE WHEN @pSortColumn = 'dateCreated' THEN s.[dateCreated] END ASC,
        CASE WHEN @pSortColumnIndex = 'desc' THEN s.[subCategoryID] END DESC,
        s.[subCategoryID] ASC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
