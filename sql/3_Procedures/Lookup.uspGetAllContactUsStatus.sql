CREATE PROCEDURE [Lookup].[uspGetAllContactUsStatus]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [contactUsStatusID], [title] FROM [Lookup].[tblContactUsStatus] ORDER BY [contactUsStatusID]
END
GO
