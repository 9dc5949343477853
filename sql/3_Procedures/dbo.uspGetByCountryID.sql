CREATE PROCEDURE [dbo].[uspGetByCountryID]
    @pCountryID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT cty.[countryID], cty.[country], cty.[currency], cty.[VAT], cty.[commisionValue], cty.[distanceUnitID], unt.[title] AS distanceUnit,
           cty.[isHalal], cty.[isActive], cty.[dateActivated], cty.[modifiedBy], cty.[dateModified]
    FROM [Lookup].[tblCountry] AS cty
    LEFT JOIN [Lookup].[tblDistanceUnit] AS unt ON unt.distanceUnitID = cty.distanceUnitID
    WHERE cty.[countryID] = @pCountryID AND cty.[isDeleted] = 0
END
GO
