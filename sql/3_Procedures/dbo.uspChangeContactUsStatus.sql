CREATE PROCEDURE [dbo].[uspChangeContactUsStatus]
    @pContactUsID nvarchar(4000),
    @pStatusID int,
    @pEmail nvarchar(4000) = NULL,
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
