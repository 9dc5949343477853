CREATE PROCEDURE [Profile].[GetBuyerAddress]
    @pBuyerID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.[addressID], a.[profileID], a.[addressTypeID], a.[countryID], a.[cityID], c.[city], a.[postalCode], a.[address], a.[isActive], a.[dateCreated]
    FROM [Profile].[tblUserAddress] a
    LEFT JOIN [Lookup].[tblCity] c ON c.[cityID] = a.[cityID]
    WHERE a.[profileID] = @pBuyerID AND a.[isDeleted] = 0
    ORDER BY a.[addressID] DESC
END
GO
