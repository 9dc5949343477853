-- A seller asks to be featured from the start to the end date (text, yyyy-mm-dd hh:mi:ss.mmm):
-- the new request's ID, or 0 when there is no such seller or the end comes before the start.
CREATE PROCEDURE [Profile].[uspAddSellerFeatureRequest]
    @pSellerID int,
    @pStartDate nvarchar(30),
    @pEndDate nvarchar(30),
    @pNote nvarchar(max) = NULL,
    @pAmount nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vStart datetime = CONVERT(datetime, @pStartDate, 121)
    DECLARE @vEnd datetime = CONVERT(datetime, @pEndDate, 121)
    DECLARE @requestID int
    IF @vEnd < @vStart OR NOT EXISTS (SELECT 1 FROM [Profile].[tblSeller] WHERE [profileID] = @pSellerID AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS requestID
        RETURN
    END
    INSERT INTO [Profile].[tblSellerFeatureRequest] ([sellerID], [startDate], [endDate], [note], [amount], [statusID], [isPayed], [isDeleted], [dateCreated])
    VALUES (@pSellerID, @vStart, @vEnd, @pNote, @pAmount, 1, 0, 0, GETDATE())
    SET @requestID = SCOPE_IDENTITY()
    SELECT @requestID AS requestID
END
GO
