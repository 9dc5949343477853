CREATE PROCEDURE [Profile].[uspClientLogin]
    @pMachineSignature nvarchar(500) = NULL,
    @pMachineIP nvarchar(50) = NULL,
    @pUserName nvarchar(200) = NULL,
    @pPassword nvarchar(200) = NULL,
    @pIsGoogle bit = 0,
    @pIsFacebook bit = 0,
    @pAppID nvarchar(max) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @profileID int;

    -- Google and Facebook logins match the e-mail and the app ID stored at sign-up; others
    -- match the user name or e-mail and the password. Admins log in elsewhere.
    IF @pIsGoogle = 1 OR @pIsFacebook = 1
        SELECT @profileID = u.[profileID]
        FROM [Profile].[tblUser] u
        WHERE u.[email] = @pUserName AND u.[token] = @pAppID
            AND ((@pIsGoogle = 1 AND u.[isGoogle] = 1) OR (@pIsFacebook = 1 AND u.[isFacebook] = 1))
            AND u.[isActive] = 1 AND u.[isDeleted] = 0
            AND NOT EXISTS (SELECT 1 FROM [Profile].[tblUserRole] r WHERE r.[profileID] = u.[profileID] AND r.[roleID] = 1 AND r.[isDeleted] = 0);
    ELSE
        SELECT @profileID = u.[profileID]
        FROM [Profile].[tblUser] u
        WHERE (u.[email] = @pUserName OR u.[username] = @pUserName) AND u.[password] = @pPassword
            AND u.[isActive] = 1 AND u.[isDeleted] = 0
            AND NOT EXISTS (SELECT 1 FROM [Profile].[tblUserRole] r WHERE r.[profileID] = u.[profileID] AND r.[roleID] = 1 AND r.[isDeleted] = 0);

    IF @profileID IS NOT NULL
        INSERT INTO [dbo].[tblTimeline] ([profileID], [activity], [machineSignature], [machineIP], [dateCreated])
        VALUES (@profileID, N'Logged in', @pMachineSignature, @pMachineIP, GETDATE());

    SELECT [profileID], [username], [email], [firstName], [lastName], [mobile], [profilePhoto], [countryID],
        [isSeller], [isGoogle], [isFacebook], [folderID]
    FROM [Profile].[tblUser]
    WHERE [profileID] = @profileID;
END
GO
