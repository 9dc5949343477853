CREATE PROCEDURE [Profile].[uspGetSellers]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10,
    @pRegistrationID int = 0
AS
BEGIN
    SET NOCOUNT ON;
    -- @pRegistrationID 0 lists every registration status.
    SELECT s.[sellerID], s.[profileID], s.[displayTitle], u.[username], u.[firstName], u.[lastName], u.[email],
        u.[mobile], s.[NICNumber], s.[logo], s.[registrationStatusID], s.[isFeatured], s.[isTopSeller],
        s.[isActive], s.[dateCreated], COUNT(1) OVER() AS TotalRecords
    FROM [Profile].[tblSeller] s
    INNER JOIN [Profile].[tblUser] u ON u.[profileID] = s.[profileID]
    WHERE s.[isDeleted] = 0 AND u.[isDeleted] = 0
        AND (ISNULL(@pRegistrationID, 0) = 0 OR s.[registrationStatusID] = @pRegistrationID)
        AND (@pSearchText IS NULL OR s.[displayTitle] LIKE '%' + @pSearchText + '%' OR u.[username] LIKE '%' + @pSearchText + '%'
            OR u.[firstName] LIKE '%' + @pSearchText + '%' OR u.[lastName] LIKE '%' + @pSearchText + '%'
            OR u.[email] LIKE '%' + @pSearchText + '%' OR s.[NICNumber] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'displayTitle' AND @pSortColumnIndex = 'desc' THEN s.[displayTitle] END DESC,
        CASE WHEN @pSortColumn = 'displayTitle' THEN s.[displayTitle] END ASC,
        CASE WHEN @pSortColumn = 'firstName' AND @pSortColumnIndex = 'desc' THEN u.[firstName] END DESC,
        CASE WHEN @pSortColumn = 'firstName' THEN u.[firstName] END ASC,
        CASE WHEN @pSortColumn = 'lastName' AND @pSortColumnIndex = 'desc' THEN u.[lastName] END DESC,
        CASE WHEN @pSortColumn = 'lastName' THEN u.[lastName] END ASC,
        CASE WHEN @pSortColumn = 'email' AND @pSortColumnIndex = 'desc' THEN u.[email] END DESC,
        CASE WHEN @pSortColumn = 'email' THEN u.[email] END ASC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @pSortColumnIndex = 'desc' THEN s.[dateCreated] END DESC,
        CASE WHEN @pSortColumn = 'dateCreated' THEN s.[dateCreated] END ASC,
        CASE WHEN @pSortColumnIndex = 'desc' THEN s.[sellerID] END DESC,
        s.[sellerID] ASC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
