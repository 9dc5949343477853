CREATE PROCEDURE [Profile].[uspChangeSellerRegistrationStatus]
    @pProfileID int = NULL,
    @pSellerID int,
    @pAdminProfileID int = NULL,
    @pRegistrationStatusID int
AS
BEGIN
    SET NOCOUNT ON;
    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblSeller] WHERE [sellerID] = @pSellerID AND [isDeleted] = 0)
        RETURN;
    UPDATE [Profile].[tblSeller]
    SET [registrationStatusID] = @pRegistrationStatusID, [dateModified] = GETDATE()
    WHERE [sellerID] = @pSellerID;
    INSERT INTO [Profile].[tblSellerRegistrationHistory] ([sellerID], [profileID], [registrationStatusID], [modifiedBy], [dateCreated])
    VALUES (@pSellerID, @pProfileID, @pRegistrationStatusID, @pAdminProfileID, GETDATE())
END
GO
