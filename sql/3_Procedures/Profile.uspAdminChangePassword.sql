CREATE PROCEDURE [Profile].[uspAdminChangePassword]
    @pProfileID int,
    @pPassword nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Profile].[tblUser]
    SET [password] = @pPassword, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID AND [isDeleted] = 0
        AND EXISTS (SELECT 1 FROM [Profile].[tblUserRole] r WHERE r.[profileID] = @pProfileID AND r.[roleID] = 1 AND r.[isDeleted] = 0);
END
GO
