CREATE PROCEDURE [Profile].[uspClientChangePassword]
    @pProfileID int,
    @pOldPassword nvarchar(200) = NULL,
    @pPassword nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    -- 1: changed; 0: the old password does not match.
    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblUser]
                   WHERE [profileID] = @pProfileID AND [password] = @pOldPassword AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS [status];
        RETURN;
    END

    UPDATE [Profile].[tblUser]
    SET [password] = @pPassword, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;

    SELECT 1 AS [status];
END
GO
