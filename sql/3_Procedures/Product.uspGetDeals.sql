CREATE PROCEDURE [Product].[uspGetDeals]
    @pSearchText nvarchar(200) = NULL,
    @pSellerID int = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10,
    @pSortColumn nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.[dealID], d.[profileID], s.[displayTitle], d.[title], d.[description], d.[photo], d.[serving],
        d.[price] AS Price, d.[isFeatured], d.[isDealOftheDay], d.[isActive], d.[dateCreated],
        COUNT(1) OVER() AS TotalRecords
    FROM [Product].[tblDeal] d
    LEFT JOIN [Profile].[tblSeller] s ON s.[profileID] = d.[profileID]
    WHERE d.[isDeleted] = 0
        AND (@pSellerID IS NULL OR d.[profileID] = @pSellerID)
        AND (@pSearchText IS NULL OR d.[title] LIKE '%' + @pSearchText + '%' OR d.[description] LIKE '%' + @pSearchText + '%'
            OR s.[displayTitle] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'title' AND @pSortColumnIndex = 'desc' THEN d.[title] END DESC,
        CASE WHEN @pSortColumn = 'title' THEN d.[title] END ASC,
        CASE WHEN @pSortColumn = 'displayTitle' AND @pSortColumnIndex = 'desc' THEN s.[displayTitle] END DESC,
        CASE WHEN @pSortColumn = 'displayTitle' THEN s.[displayTitle] END ASC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @pSortColumnIndex = 'desc' THEN d.[dateCreated] END DESC,
        CASE WHEN @pSortColumn = 'dateCreated' THEN d.[dateCreated] END ASC,
        CASE WHEN @pSortColumnIndex = 'desc' THEN d.[dealID] END DESC,
        d.[dealID] ASC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
