CREATE PROCEDURE [Profile].[uspGetAllAdminUser]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10
AS
BEGIN
    SET NOCOUNT ON;
    SELECT u.[profileID], u.[username], u.[firstName], u.[lastName], u.[email], u.[mobile],
        u.[profilePhoto], u.[isActive], u.[dateCreated], u.[dateModified],
        COUNT(1) OVER() AS TotalRecords
    FROM [Profile].[tblUser] u
    WHERE u.[isDeleted] = 0
        AND EXISTS (SELECT 1 FROM [Profile].[tblUserRole] r WHERE r.[profileID] = u.[profileID] AND r.[roleID] = 1 AND r.[isDeleted] = 0)
        AND (@pSearchText IS NULL OR u.[username] LIKE '%' + @pSearchText + '%' OR u.[firstName] LIKE '%' + @pSearchText + '%'
            OR u.[lastName] LIKE '%' + @pSearchText + '%' OR u.[email] LIKE '%' + @pSearchText + '%' OR u.[mobile] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'username' AND @pSortColumnIndex = 'desc' THEN u.[username] END DESC,
        CASE WHEN @pSortColumn = 'username' THEN u.[username] END ASC,
        CASE WHEN @pSortColumn = 'firstName' AND @pSortColumnIndex = 'desc' THEN u.[firstName] END DESC,
        CASE WHEN @pSortColumn = 'firstName' THEN u.[firstName] END ASC,
        CASE WHEN @pSortColumn = 'lastName' AND @pSortColumnIndex = 'desc' THEN u.[lastName] END DESC,
        CASE WHEN @pSortColumn = 'lastName' THEN u.[lastName] END ASC,
        CASE WHEN @pSortColumn = 'email' AND @pSortColumnIndex = 'desc' THEN u.[email] END DESC,
        CASE WHEN @pSortColumn = 'email' THEN u.[email] END ASC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @pSortColumnIndex = 'desc' THEN u.[dateCreated] END DESC,
        CASE WHEN @pSortColumn = 'dateCreated' THEN u.[dateCreated] END ASC,
        CASE WHEN @pSortColumnIndex = 'desc' THEN u.[profileID] END DESC,
        u.[profileID] ASC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
