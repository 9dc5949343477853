CREATE PROCEDURE [Lookup].[uspGetMartialStatus]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [maritalStatusID], [title] FROM [Lookup].[tblMaritalStatus] ORDER BY [maritalStatusID]
END
GO
