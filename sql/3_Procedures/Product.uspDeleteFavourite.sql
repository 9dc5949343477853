-- The buyer (@pProfileID) drops one of their own favourites.
CREATE PROCEDURE [Product].[uspDeleteFavourite]
    @pfavID int,
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblFavourite] SET [isDeleted] = 1, [isActive] = 0, [dateModified] = GETDATE()
    WHERE [favouriteID] = @pfavID AND [buyerID] = @pProfileID
END
GO
