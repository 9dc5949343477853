CREATE PROCEDURE [Product].[uspGetCategories]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10
AS
BEGIN
    SET NOCOUNT ON;
    SELECT c.[categoryID], c.[name], c.[description], c.[isActive], c.[dateCreated],
        COUNT(1) OVER() AS TotalRecords
    FROM [Product].[tblCategory] c
    WHERE c.[isDeleted] = 0
        AND (@pSearchText IS NULL OR c.[name] LIKE '%' + @pSearchText + '%' OR c.[description] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'name' AND @pSortColumnIndex = 'desc' THEN c.[name] END DESC,
        CASE WHEN @pSortColumn = 'name' THEN c.[name] END ASC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @pSortColumnIndex = 'desc' THEN c.[dateCreated] END DESC,
        CASE WHEN @pSortColumn = 'dateCreated' THEN c.[dateCreated] END ASC,
        CASE WHEN @pSortColumnIndex = 'desc' THEN c.[categoryID] END DESC,
        c.[categoryID] ASC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
