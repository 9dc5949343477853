CREATE PROCEDURE [Profile].[uspJoinAllano]
    @pEmail nvarchar(200) = NULL,
    @pUsername nvarchar(200) = NULL,
    @pPassword nvarchar(200) = NULL,
    @pIsSeller bit = 0,
    @pFolderID nvarchar(100) = NULL,
    @pIsFacebook bit = 0,
    @pIsGoogle bit = 0,
    @pAppID nvarchar(max) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @profileID int;

    -- 0: the e-mail already belongs to a profile.
    IF EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [email] = @pEmail AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS [profileID];
        RETURN;
    END

    INSERT INTO [Profile].[tblUser] ([username], [password], [email], [isSeller], [isGoogle], [isFacebook], [token], [folderID], [isActive], [isDeleted], [dateCreated], [dateModified])
    VALUES (@pUsername, @pPassword, @pEmail, @pIsSeller, @pIsGoogle, @pIsFacebook, @pAppID, @pFolderID, 1, 0, GETDATE(), GETDATE());
    SET @profileID = SCOPE_IDENTITY();

    IF @pIsSeller = 1
        INSERT INTO [Profile].[tblSeller] ([profileID], [FolderID], [registrationStatusID], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@profileID, @pFolderID, 1, 1, 0, GETDATE(), GETDATE());

    SELECT @profileID AS [profileID];
END
GO
