CREATE PROCEDURE [Profile].[uspGetBuyerFavourite]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT f.[favouriteID], f.[buyerID], f.[sellerID], s.[profileID], s.[displayTitle], s.[logo], s.[FolderID],
        u.[firstName], u.[lastName], f.[dateCreated]
    FROM [Product].[tblFavourite] f
    INNER JOIN [Profile].[tblSeller] s ON s.[sellerID] = f.[sellerID]
    INNER JOIN [Profile].[tblUser] u ON u.[profileID] = s.[profileID]
    WHERE f.[buyerID] = @pProfileID AND f.[isDeleted] = 0 AND s.[isDeleted] = 0 AND u.[isDeleted] = 0
    ORDER BY f.[dateCreated] DESC, f.[favouriteID] DESC
END
GO
