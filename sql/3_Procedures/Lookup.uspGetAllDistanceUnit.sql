CREATE PROCEDURE [Lookup].[uspGetAllDistanceUnit]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [distanceUnitID], [title] FROM [Lookup].[tblDistanceUnit] ORDER BY [distanceUnitID]
END
GO
