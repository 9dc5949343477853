-- One page of the buyer's favourite sellers, searched by seller title or name.
CREATE PROCEDURE [Product].[uspGetAllFavourits]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10,
    @pBuyerID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT f.[favouriteID], f.[buyerID], f.[sellerID], s.[profileID], s.[displayTitle], s.[logo], s.[FolderID],
        u.[firstName], u.[lastName], s.[avgRating], f.[dateCreated], COUNT(1) OVER() AS TotalRecords
    FROM [Product].[tblFavourite] f
    INNER JOIN [Profile].[tblSeller] s ON s.[sellerID] = f.[sellerID]
    INNER JOIN [Profile].[tblUser] u ON u.[profileID] = s.[profileID]
    WHERE f.[buyerID] = @pBuyerID AND f.[isDeleted] = 0 AND s.[isDeleted] = 0 AND u.[isDeleted] = 0
        AND (@pSearchText IS NULL OR s.[displayTitle] LIKE '%' + @pSearchText + '%'
            OR u.[firstName] + ' ' + u.[lastName] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'displayTitle' AND @pSortColumnIndex = 'desc' THEN s.[displayTitle] END DESC,
        CASE WHEN @pSortColumn = 'displayTitle' THEN s.[displayTitle] END ASC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @pSortColumnIndex = 'desc' THEN f.[dateCreated] END DESC,
        CASE WHEN @pSortColumn = 'dateCreated' THEN f.[dateCreated] END ASC,
        CASE WHEN @pSortColumnIndex = 'desc' THEN f.[favouriteID] END DESC,
        f.[favouriteID] ASC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
