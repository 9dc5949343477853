CREATE PROCEDURE [Lookup].[uspGetAllRegistrationStatus]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [registrationStatusID], [title] FROM [Lookup].[tblRegistrationStatus] ORDER BY [registrationStatusID]
END
GO
