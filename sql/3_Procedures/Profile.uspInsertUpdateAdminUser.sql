CREATE PROCEDURE [Profile].[uspInsertUpdateAdminUser]
    @pProfileID int = NULL,
    @pUsername nvarchar(200) = NULL,
    @pPassword nvarchar(200) = NULL,
    @pFirstName nvarchar(100) = NULL,
    @pLastName nvarchar(100) = NULL,
    @pMobile nvarchar(50) = NULL,
    @pProfilePhoto nvarchar(500) = NULL,
    @pEmail nvarchar(200) = NULL,
    @pModifiedby nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vProfileID int = ISNULL(@pProfileID, 0);
    IF EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [isDeleted] = 0 AND [profileID] <> @vProfileID
        AND ([email] = @pEmail OR [username] = @pUsername))
    BEGIN
        SELECT 0 AS profileID;
        RETURN;
    END
    IF @vProfileID = 0
    BEGIN
        INSERT INTO [Profile].[tblUser] ([username], [password], [firstName], [lastName], [mobile], [profilePhoto], [email],
            [isSeller], [isGoogle], [isFacebook], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@pUsername, @pPassword, @pFirstName, @pLastName, @pMobile, @pProfilePhoto, @pEmail,
            0, 0, 0, 1, 0, GETDATE(), GETDATE());
        SET @vProfileID = SCOPE_IDENTITY();
        INSERT INTO [Profile].[tblUserRole] ([profileID], [roleID], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@vProfileID, 1, 1, 0, GETDATE(), GETDATE());
    END
    ELSE
    BEGIN
        UPDATE [Profile].[tblUser]
        SET [username] = @pUsername, [password] = ISNULL(@pPassword, [password]), [firstName] = @pFirstName,
            [lastName] = @pLastName, [mobile] = @pMobile, [profilePhoto] = ISNULL(@pProfilePhoto, [profilePhoto]), [email] = @pEmail,
            [dateModified] = GETDATE()
        WHERE [profileID] = @vProfileID;
    END
    SELECT @vProfileID AS profileID
END
GO
