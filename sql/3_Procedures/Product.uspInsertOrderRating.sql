-- The buyer (@pProfileID) rates their placed order with a rating number of Lookup.tblRating:
-- 1 when stored, 0 when the order is not theirs or the number is unknown.
CREATE PROCEDURE [Product].[uspInsertOrderRating]
    @pRating int,
    @pOrderID int,
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @ratingID int
    SELECT @ratingID = MIN([ratingID]) FROM [Lookup].[tblRating] WHERE [ratingNumber] = @pRating

    IF @ratingID IS NULL
        OR NOT EXISTS (SELECT 1 FROM [Product].[tblOrder] WHERE [orderID] = @pOrderID AND [buyerProfileID] = @pProfileID AND [isCheckedOut] = 1 AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS Result
        RETURN
    END

    UPDATE [Product].[tblOrder] SET [ratingID] = @ratingID, [dateModified] = GETDATE() WHERE [orderID] = @pOrderID
    SELECT 1 AS Result
END
GO
