CREATE PROCEDURE [Lookup].[uspGetAllUserRoles]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [roleID], [title] FROM [Lookup].[tblRole] ORDER BY [roleID]
END
GO
