CREATE PROCEDURE [Lookup].[uspGetAllCurrencies]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [currencyID], [code], [title] FROM [Lookup].[tblCurrency] ORDER BY [code]
END
GO
