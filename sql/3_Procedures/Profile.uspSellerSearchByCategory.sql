-- Active sellers of the country with an active meal in the category (its categoryID or its
-- comma-separated Category list).
CREATE PROCEDURE [Profile].[uspSellerSearchByCategory]
    @pCatgoryID int,
    @pCountryID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.[sellerID], s.[profileID], s.[displayTitle], s.[description], s.[logo], s.[bannarPhoto], s.[FolderID],
        u.[firstName], u.[lastName], ISNULL(a.[address], s.[PickupAddress]) AS address, s.[avgRating], s.[ratedCount], s.[dateCreated]
    FROM [Profile].[tblSeller] s
    INNER JOIN [Profile].[tblUser] u ON u.[profileID] = s.[profileID]
    LEFT JOIN [Profile].[tblUserAddress] a ON a.[profileID] = s.[profileID] AND a.[addressTypeID] = 4 AND a.[isDeleted] = 0
    WHERE s.[isActive] = 1 AND s.[isDeleted] = 0 AND u.[isActive] = 1 AND u.[isDeleted] = 0
        AND ISNULL(a.[countryID], u.[countryID]) = @pCountryID
        AND EXISTS (SELECT 1 FROM [Product].[tblMeal] m
                    WHERE m.[profileID] = s.[profileID] AND m.[isActive] = 1 AND m.[isDeleted] = 0
                        AND (m.[categoryID] = @pCatgoryID OR ',' + m.[Category] + ',' LIKE '%,' + CONVERT(nvarchar(20), @pCatgoryID) + ',%'))
    ORDER BY s.[displayTitle], s.[sellerID]
END
GO
