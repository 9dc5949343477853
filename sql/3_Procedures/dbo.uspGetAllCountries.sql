CREATE PROCEDURE [dbo].[uspGetAllCountries]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT cty.[countryID], cty.[country], cty.[currency], cty.[VAT], cty.[commisionValue], cty.[distanceUnitID], unt.[title] AS distanceUnit,
           cty.[isHalal], cty.[isActive], cty.[dateActivated], cty.[modifiedBy], cty.[dateModified]
    FROM [Lookup].[tblCountry] AS cty
    LEFT JOIN [Lookup].[tblDistanceUnit] AS unt ON unt.distanceUnitID = cty.distanceUnitID
    WHERE cty.[isDeleted] = 0
    ORDER BY cty.[country]
END
GO
