CREATE PROCEDURE [Profile].[uspCheckForEmailID]
    @pEmailID nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    IF EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [email] = @pEmailID AND [isDeleted] = 0)
        SELECT 1 AS [isExist];
    ELSE
        SELECT 0 AS [isExist];
END
GO
