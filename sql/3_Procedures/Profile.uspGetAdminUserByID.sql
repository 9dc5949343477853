CREATE PROCEDURE [Profile].[uspGetAdminUserByID]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT u.[profileID], u.[username], u.[firstName], u.[lastName], u.[email], u.[mobile],
        u.[profilePhoto], u.[isActive], u.[modifiedBy], u.[dateCreated], u.[dateModified]
    FROM [Profile].[tblUser] u
    WHERE u.[profileID] = @pProfileID AND u.[isDeleted] = 0
        AND EXISTS (SELECT 1 FROM [Profile].[tblUserRole] r WHERE r.[profileID] = u.[profileID] AND r.[roleID] = 1 AND r.[isDeleted] = 0)
END
GO
