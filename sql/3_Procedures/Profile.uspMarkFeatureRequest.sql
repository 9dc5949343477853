-- An admin accepts (2), rejects (3) or reopens (1) a feature request.
CREATE PROCEDURE [Profile].[uspMarkFeatureRequest]
    @pRequestID int,
    @pAdminProfileID int,
    @pStatusID int
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Profile].[tblSellerFeatureRequest]
    SET [statusID] = @pStatusID, [adminProfileID] = @pAdminProfileID, [dateModified] = GETDATE()
    WHERE [requestID] = @pRequestID AND [isDeleted] = 0
END
GO
