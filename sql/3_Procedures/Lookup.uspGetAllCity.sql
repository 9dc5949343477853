CREATE PROCEDURE [Lookup].[uspGetAllCity]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [cityID], [city] FROM [Lookup].[tblCity] ORDER BY [city]
END
GO
