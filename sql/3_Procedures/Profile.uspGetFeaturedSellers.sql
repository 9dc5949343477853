-- Active sellers of the country with an accepted, paid feature request whose days cover the
-- date given (text, yyyy-mm-dd hh:mi:ss.mmm).
CREATE PROCEDURE [Profile].[uspGetFeaturedSellers]
    @pCurrentDate nvarchar(30),
    @pCountryID int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vDate date = CONVERT(date, CONVERT(datetime, @pCurrentDate, 121));
    SELECT s.[sellerID], s.[profileID], s.[displayTitle], s.[description], s.[logo], s.[bannarPhoto], s.[FolderID],
        u.[firstName], u.[lastName], ISNULL(a.[address], s.[PickupAddress]) AS address, s.[avgRating], s.[ratedCount], s.[dateCreated]
    FROM [Profile].[tblSeller] s
    INNER JOIN [Profile].[tblUser] u ON u.[profileID] = s.[profileID]
    LEFT JOIN [Profile].[tblUserAddress] a ON a.[profileID] = s.[profileID] AND a.[addressTypeID] = 4 AND a.[isDeleted] = 0
    WHERE s.[isActive] = 1 AND s.[isDeleted] = 0 AND u.[isActive] = 1 AND u.[isDeleted] = 0
        AND ISNULL(a.[countryID], u.[countryID]) = @pCountryID
        AND EXISTS (SELECT 1 FROM [Profile].[tblSellerFeatureRequest] r
                    WHERE r.[sellerID] = s.[profileID] AND r.[statusID] = 2 AND r.[isPayed] = 1 AND r.[isDeleted] = 0
                        AND CONVERT(date, r.[startDate]) <= @vDate AND CONVERT(date, r.[endDate]) >= @vDate)
    ORDER BY s.[avgRating] DESC, s.[sellerID]
END
GO
