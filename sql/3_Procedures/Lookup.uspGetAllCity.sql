CREATE PROCEDURE [Lookup].[uspGetAllCity]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [cityID], [countryID], [city] FROM [Lookup].[tblCity] WHERE [isDeleted] = 0 ORDER BY [city]
END
GO
