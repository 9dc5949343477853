CREATE PROCEDURE [Profile].[uspRecoverPassword]
    @pProfileID int,
    @pPassword nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Profile].[tblUser]
    SET [password] = @pPassword, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID AND [isDeleted] = 0;
END
GO
