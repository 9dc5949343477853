-- A feature request's status together with whether it is paid.
CREATE PROCEDURE [Product].[uspUpdatePaymentStatus]
    @pRequestID int,
    @pStatusID int,
    @pIsPayed bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Profile].[tblSellerFeatureRequest]
    SET [statusID] = @pStatusID, [isPayed] = @pIsPayed, [dateModified] = GETDATE()
    WHERE [requestID] = @pRequestID AND [isDeleted] = 0
END
GO
