CREATE PROCEDURE [dbo].[uspChangeContactUsStatus]
    @pContactUsID nvarchar(max),
    @pStatusID int,
    @pEmail nvarchar(max) = NULL,
    @pUserID int = 0,
    @pProfileID int = 0
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [dbo].[tblContactUs]
    SET [queryStatusID] = @pStatusID, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [contactUsID] IN (SELECT CAST([value] AS int) FROM STRING_SPLIT(@pContactUsID, ','));
END
GO
