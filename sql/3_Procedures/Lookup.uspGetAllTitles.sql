CREATE PROCEDURE [Lookup].[uspGetAllTitles]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [titleID], [title] FROM [Lookup].[tblTitle] ORDER BY [titleID]
END
GO
