CREATE PROCEDURE [dbo].[uspGetContactUs]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10,
    @pSortColumn nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @dir nvarchar(10) = ISNULL(@pSortColumnIndex, 'asc');
    SELECT cus.[contactUsID], cus.[name], cus.[email], cus.[phone], cus.[query],
           cus.[queryTypeID], typ.[title] AS queryType, cus.[queryStatusID], sts.[title] AS queryStatus,
           (SELECT TOP 1 rep.[reply] FROM [dbo].[tblContactUsReply] AS rep WHERE rep.[contactUsID] = cus.[contactUsID] ORDER BY rep.[contactUsReplyID] DESC) AS reply,
           cus.[dateCreated], COUNT(1) OVER() AS TotalRecords
    FROM [dbo].[tblContactUs] AS cus
    LEFT JOIN [Lookup].[tblContactUsType] AS typ ON typ.contactUsTypeID = cus.queryTypeID
    LEFT JOIN [Lookup].[tblContactUsStatus] AS sts ON sts.contactUsStatusID = cus.queryStatusID
    WHERE cus.[isDeleted] = 0
      AND (@pSearchText IS NULL OR cus.[name] LIKE '%' + @pSearchText + '%' OR cus.[email] LIKE '%' + @pSearchText + '%'
           OR cus.[query] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'name' AND @dir = 'asc' THEN cus.[name] END ASC,
        CASE WHEN @pSortColumn = 'name' AND @dir = 'desc' THEN cus.[name] END DESC,
        CASE WHEN @pSortColumn = 'email' AND @dir = 'asc' THEN cus.[email] END ASC,
        CASE WHEN @pSortColumn = 'email' AND @dir = 'desc' THEN cus.[email] END DESC,
        CASE WHEN @pSortColumn = 'queryStatus' AND @dir = 'asc' THEN sts.[title] END ASC,
        CASE WHEN @pSortColumn = 'queryStatus' AND @dir = 'desc' THEN sts.[title] END DESC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @dir = 'asc' THEN cus.[dateCreated] END ASC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @dir = 'desc' THEN cus.[dateCreated] END DESC,
        cus.[contactUsID] DESC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
