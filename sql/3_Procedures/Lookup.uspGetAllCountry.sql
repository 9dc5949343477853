CREATE PROCEDURE [Lookup].[uspGetAllCountry]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [countryID], [country] FROM [Lookup].[tblCountry] WHERE [isActive] = 1 AND [isDeleted] = 0 ORDER BY [country]
END
GO
