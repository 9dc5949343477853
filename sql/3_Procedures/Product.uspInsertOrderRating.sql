-- The buyer (@pProfileID) rates their placed, not yet rated order (no rating, or ratingID 1 for
-- 0 stars) with a rating number of 1 to 5 from Lookup.tblRating, which moves the seller's average
-- and count: 1 when stored, else 0.
CREATE PROCEDURE [Product].[uspInsertOrderRating]
    @pRating int,
    @pOrderID int,
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @ratingID int
    DECLARE @sellerID int
    SELECT @ratingID = MIN([ratingID]) FROM [Lookup].[tblRating] WHERE [ratingNumber] = @pRating AND [ratingNumber] > 0
    SELECT @sellerID = [sellerProfileID] FROM [Product].[tblOrder]
    WHERE [orderID] = @pOrderID AND [buyerProfileID] = @pProfileID AND [isCheckedOut] = 1 AND [isDeleted] = 0 AND ISNULL([ratingID], 1) = 1

    IF @ratingID IS NULL OR @sellerID IS NULL
    BEGIN
        SELECT 0 AS Result
        RETURN
    END

    UPDATE [Product].[tblOrder] SET [ratingID] = @ratingID, [dateModified] = GETDATE() WHERE [orderID] = @pOrderID
    UPDATE [Profile].[tblSeller]
    SET [avgRating] = ([avgRating] * [ratedCount] + CAST(@pRating AS decimal(18, 2))) / ([ratedCount] + 1), [ratedCount] = [ratedCount] + 1
    WHERE [profileID] = @sellerID
    SELECT 1 AS Result
END
GO
