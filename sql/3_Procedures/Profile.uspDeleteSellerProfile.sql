CREATE PROCEDURE [Profile].[uspDeleteSellerProfile]
    @pProfileID int,
    @pAdminProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Profile].[tblUser]
    SET [isDeleted] = 1, [modifiedBy] = @pAdminProfileID, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;
    UPDATE [Profile].[tblSeller]
    SET [isDeleted] = 1, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID
END
GO
