CREATE PROCEDURE [Profile].[uspAdminUserLogin]
    @pMachineSignature nvarchar(500) = NULL,
    @pMachineIP nvarchar(50) = NULL,
    @pUserName nvarchar(200) = NULL,
    @pPassword nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @profileID int;

    -- An admin is an active user holding the admin role (roleID 1).
    SELECT @profileID = u.[profileID]
    FROM [Profile].[tblUser] u
    WHERE u.[username] = @pUserName AND u.[password] = @pPassword
        AND u.[isActive] = 1 AND u.[isDeleted] = 0
        AND EXISTS (SELECT 1 FROM [Profile].[tblUserRole] r
                    WHERE r.[profileID] = u.[profileID] AND r.[roleID] = 1 AND r.[isDeleted] = 0);

    IF @profileID IS NOT NULL
        INSERT INTO [dbo].[tblTimeline] ([profileID], [activity], [machineSignature], [machineIP], [dateCreated])
        VALUES (@profileID, N'Logged in', @pMachineSignature, @pMachineIP, GETDATE());

    SELECT [profileID], [username], [email], [firstName], [lastName], [mobile], [profilePhoto], [countryID]
    FROM [Profile].[tblUser]
    WHERE [profileID] = @profileID;
END
GO
