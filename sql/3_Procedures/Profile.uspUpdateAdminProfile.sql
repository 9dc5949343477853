CREATE PROCEDURE [Profile].[uspUpdateAdminProfile]
    @pProfileID int,
    @pUsername nvarchar(200) = NULL,
    @pFirstName nvarchar(100) = NULL,
    @pLastName nvarchar(100) = NULL,
    @pMobile nvarchar(50) = NULL,
    @pProfilePhoto nvarchar(500) = NULL,
    @pEmail nvarchar(200) = NULL,
    @pModifiedby nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    IF EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [isDeleted] = 0 AND [profileID] <> @pProfileID
        AND ([email] = @pEmail OR [username] = @pUsername))
    BEGIN
        SELECT 0 AS profileID;
        RETURN;
    END
    UPDATE [Profile].[tblUser]
    SET [username] = @pUsername, [firstName] = @pFirstName, [lastName] = @pLastName, [mobile] = @pMobile,
        [profilePhoto] = ISNULL(@pProfilePhoto, [profilePhoto]), [email] = @pEmail, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID AND [isDeleted] = 0;
    SELECT @pProfileID AS profileID
END
GO
