-- The buyer keeps a seller (tblSeller.sellerID) as a favourite once: the favourite's ID, new or
-- already kept; 0 when there is no such seller.
CREATE PROCEDURE [Product].[uspInsertFavourites]
    @pSellerID int,
    @pBuyerID int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @favouriteID int
    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblSeller] WHERE [sellerID] = @pSellerID AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS favouriteID
        RETURN
    END
    SELECT @favouriteID = MIN([favouriteID]) FROM [Product].[tblFavourite]
    WHERE [buyerID] = @pBuyerID AND [sellerID] = @pSellerID AND [isDeleted] = 0
    IF @favouriteID IS NULL
    BEGIN
        INSERT INTO [Product].[tblFavourite] ([buyerID], [sellerID], [isActive], [isDeleted], [dateCreated])
        VALUES (@pBuyerID, @pSellerID, 1, 0, GETDATE())
        SET @favouriteID = SCOPE_IDENTITY()
    END
    SELECT @favouriteID AS favouriteID
END
GO
