CREATE PROCEDURE [Lookup].[uspGetAllCountry]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [countryID], [country] FROM [Lookup].[tblCountry] WHERE [isActive] = 1 ORDER BY [country]
END
GO
