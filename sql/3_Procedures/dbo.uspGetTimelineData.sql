CREATE PROCEDURE [dbo].[uspGetTimelineData]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10,
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @dir nvarchar(10) = ISNULL(@pSortColumnIndex, 'asc');
    SELECT tl.[timelineID], tl.[profileID], tl.[activity], tl.[machineSignature], tl.[machineIP], tl.[dateCreated],
           COUNT(1) OVER() AS TotalRecords
    FROM [dbo].[tblTimeline] AS tl
    WHERE tl.[profileID] = @pProfileID
      AND (@pSearchText IS NULL OR tl.[activity] LIKE '%' + @pSearchText + '%' OR tl.[machineSignature] LIKE '%' + @pSearchText + '%'
           OR tl.[machineIP] LIKE '%' + @pSearchText + '%')
    ORDER BY
        CASE WHEN @pSortColumn = 'activity' AND @dir = 'asc' THEN tl.[activity] END ASC,
        CASE WHEN @pSortColumn = 'activity' AND @dir = 'desc' THEN tl.[activity] END DESC,
        CASE WHEN @pSortColumn = 'machineIP' AND @dir = 'asc' THEN tl.[machineIP] END ASC,
        CASE WHEN @pSortColumn = 'machineIP' AND @dir = 'desc' THEN tl.[machineIP] END DESC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @dir = 'asc' THEN tl.[dateCreated] END ASC,
        CASE WHEN @pSortColumn = 'dateCreated' AND @dir = 'desc' THEN tl.[dateCreated] END DESC,
        tl.[timelineID] DESC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
