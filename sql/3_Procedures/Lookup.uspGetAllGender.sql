CREATE PROCEDURE [Lookup].[uspGetAllGender]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [genderID], [title] FROM [Lookup].[tblGender] ORDER BY [genderID]
END
GO
