CREATE PROCEDURE [Profile].[uspGetUserByEmailID]
    @pEmailID nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [profileID], [username], [email], [firstName], [lastName], [mobile], [phoneNumber], [profilePhoto],
        [countryID], [isSeller], [isGoogle], [isFacebook], [isActive]
    FROM [Profile].[tblUser]
    WHERE [email] = @pEmailID AND [isDeleted] = 0;
END
GO
