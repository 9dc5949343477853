-- The eight best rated active sellers of the country.
CREATE PROCEDURE [Profile].[uspGetPopularSellers]
    @pCountryID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 8 s.[sellerID], s.[profileID], s.[displayTitle], s.[description], s.[logo], s.[bannarPhoto], s.[FolderID],
        u.[firstName], u.[lastName], ISNULL(a.[address], s.[PickupAddress]) AS address, s.[avgRating], s.[ratedCount], s.[dateCreated]
    FROM [Profile].[tblSeller] s
    INNER JOIN [Profile].[tblUser] u ON u.[profileID] = s.[profileID]
    LEFT JOIN [Profile].[tblUserAddress] a ON a.[profileID] = s.[profileID] AND a.[addressTypeID] = 4 AND a.[isDeleted] = 0
    WHERE s.[isActive] = 1 AND s.[isDeleted] = 0 AND u.[isActive] = 1 AND u.[isDeleted] = 0
        AND ISNULL(a.[countryID], u.[countryID]) = @pCountryID
    ORDER BY s.[avgRating] DESC, s.[ratedCount] DESC, s.[sellerID]
END
GO
