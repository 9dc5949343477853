CREATE PROCEDURE [Lookup].[uspGetAllContactUsType]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [contactUsTypeID], [title] FROM [Lookup].[tblContactUsType] ORDER BY [contactUsTypeID]
END
GO
