CREATE PROCEDURE [Profile].[uspMarkSellerActive]
    @pProfileID int,
    @pAdminProfileID int = NULL,
    @pIsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Profile].[tblUser]
    SET [isActive] = @pIsActive, [modifiedBy] = @pAdminProfileID, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;
    UPDATE [Profile].[tblSeller]
    SET [isActive] = @pIsActive, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID
END
GO
