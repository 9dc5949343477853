CREATE PROCEDURE [dbo].[uspUpdateCountry]
    @pCountryID int,
    @pCurrency nvarchar(20) = NULL,
    @pVat nvarchar(20) = NULL,
    @pCommisionValue nvarchar(20) = NULL,
    @pDistanceUnitID int = NULL,
    @pIsHalal bit = 0,
    @pDateActivated datetime = NULL,
    @pModifiedby int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    IF NOT EXISTS (SELECT 1 FROM [Lookup].[tblCountry] WHERE [countryID] = @pCountryID)
    BEGIN
        SELECT 0 AS countryID;
        RETURN;
    END
    UPDATE [Lookup].[tblCountry]
    SET [currency] = @pCurrency, [VAT] = @pVat, [commisionValue] = @pCommisionValue, [distanceUnitID] = @pDistanceUnitID,
        [isHalal] = @pIsHalal, [dateActivated] = @pDateActivated, [modifiedBy] = @pModifiedby, [dateModified] = GETDATE()
    WHERE [countryID] = @pCountryID;
    SELECT @pCountryID AS countryID;
END
GO
