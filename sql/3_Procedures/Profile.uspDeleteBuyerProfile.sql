CREATE PROCEDURE [Profile].[uspDeleteBuyerProfile]
    @pProfileID int,
    @pAdminProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Profile].[tblUser]
    SET [isDeleted] = 1, [modifiedBy] = @pAdminProfileID, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;
    UPDATE [Profile].[tblUserAddress]
    SET [isDeleted] = 1, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;
    UPDATE [Product].[tblFavourite]
    SET [isDeleted] = 1, [dateModified] = GETDATE()
    WHERE [buyerID] = @pProfileID
END
GO
