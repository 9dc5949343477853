-- One page of one seller's (@pProfileID) feature requests, searched by note, amount or status.
CREATE PROCEDURE [Profile].[uspGetSellerFeatureRequest]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10,
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT r.[requestID], r.[sellerID], s.[displayTitle], u.[firstName], u.[lastName], r.[startDate], r.[endDate], r.[note],
        r.[amount], r.[statusID], CASE r.[statusID] WHEN 2 THEN N'Accepted' WHEN 3 THEN N'Rejected' ELSE N'Pending' END AS status,
        r.[isPayed], r.[adminProfileID], r.[dateCreated], COUNT(1) OVER() AS TotalRecords
    FROM [Profile].[tblSellerFeatureRequest] r
    LEFT JOIN [Profile].[tblSeller] s ON s.[profileID] = r.[sellerID]
    LEFT JOIN [Profile].[tblUser] u ON u.[profileID] = r.[sellerID]
    WHERE r.[isDeleted] = 0
        AND r.[sellerID] = @pProfileID
        AND (@pSearchText IS NULL OR s.[displayTitle] LIKE '%' + @pSearchText + '%'
            OR u.[firstName] + ' ' + u.[lastName] LIKE '%' + @pSearchText + '%' OR r.[note] LIKE '%' + @pSearchText + '%'
            OR r.[amount] LIKE '%' + @pSearchText + '%'
            OR CASE r.[statusID] WHEN 2 THEN N'Accepted' WHEN 3 THEN N'Rejected' ELSE N'Pending' END LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'displayTitle' AND @pSortColumnIndex = 'desc' THEN s.[displayTitle] END DESC,
        CASE WHEN @pSortColumn = 'displayTitle' THEN s.[displayTitle] END ASC,
        CASE WHEN @pSortColumn = 'startDate' AND @pSortColumnIndex = 'desc' THEN r.[startDate] END DESC,
        CASE WHEN @pSortColumn = 'startDate' THEN r.[startDate] END ASC,
        CASE WHEN @pSortColumn = 'endDate' AND @pSortColumnIndex = 'desc' THEN r.[endDate] END DESC,
        CASE WHEN @pSortColumn = 'endDate' THEN r.[endDate] END ASC,
        CASE WHEN @pSortColumn = 'status' AND @pSortColumnIndex = 'desc' THEN r.[statusID] END DESC,
        CASE WHEN @pSortColumn = 'status' THEN r.[statusID] END ASC,
        CASE WHEN @pSortColumnIndex = 'asc' THEN r.[requestID] END ASC,
        r.[requestID] DESC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
