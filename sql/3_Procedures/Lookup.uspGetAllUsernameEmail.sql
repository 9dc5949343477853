CREATE PROCEDURE [Lookup].[uspGetAllUsernameEmail]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [profileID], [username], [email] FROM [Profile].[tblUser] WHERE [isDeleted] = 0 ORDER BY [username]
END
GO
