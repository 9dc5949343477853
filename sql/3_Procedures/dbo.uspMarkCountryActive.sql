CREATE PROCEDURE [dbo].[uspMarkCountryActive]
    @pCountryID int,
    @pProfileID int = NULL,
    @pIsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Lookup].[tblCountry]
    SET [isActive] = @pIsActive, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [countryID] = @pCountryID;
END
GO
