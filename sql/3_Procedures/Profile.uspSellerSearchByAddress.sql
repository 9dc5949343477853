-- Active sellers of the country whose shop address, city or pickup address holds the text;
-- NULL lists them all.
CREATE PROCEDURE [Profile].[uspSellerSearchByAddress]
    @pAddress nvarchar(500) = NULL,
    @pCountryID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.[sellerID], s.[profileID], s.[displayTitle], s.[description], s.[logo], s.[bannarPhoto], s.[FolderID],
        u.[firstName], u.[lastName], ISNULL(a.[address], s.[PickupAddress]) AS address, c.[city], s.[avgRating], s.[ratedCount], s.[dateCreated]
    FROM [Profile].[tblSeller] s
    INNER JOIN [Profile].[tblUser] u ON u.[profileID] = s.[profileID]
    LEFT JOIN [Profile].[tblUserAddress] a ON a.[profileID] = s.[profileID] AND a.[addressTypeID] = 4 AND a.[isDeleted] = 0
    LEFT JOIN [Lookup].[tblCity] c ON c.[cityID] = a.[cityID]
    WHERE s.[isActive] = 1 AND s.[isDeleted] = 0 AND u.[isActive] = 1 AND u.[isDeleted] = 0
        AND ISNULL(a.[countryID], u.[countryID]) = @pCountryID
        AND (@pAddress IS NULL OR a.[address] LIKE '%' + @pAddress + '%' OR c.[city] LIKE '%' + @pAddress + '%'
            OR s.[PickupAddress] LIKE '%' + @pAddress + '%')
    ORDER BY s.[displayTitle], s.[sellerID]
END
GO
