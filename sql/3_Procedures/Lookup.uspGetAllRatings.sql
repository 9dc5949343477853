CREATE PROCEDURE [Lookup].[uspGetAllRatings]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [ratingID], [ratingNumber] FROM [Lookup].[tblRating] ORDER BY [ratingID]
END
GO
