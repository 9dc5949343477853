CREATE PROCEDURE [dbo].[usInsertContactUsReply]
    @pContactUsID nvarchar(4000),
    @pStatusID int,
    @pEmail nvarchar(4000) = NULL,
    @pUserID int = 0,
    @pProfileID int = 0,
    @pReply nvarchar(max) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [dbo].[tblContactUsReply] ([contactUsID], [email], [reply], [createdBy], [dateCreated])
    SELECT [contactUsID], [email], @pReply, @pProfileID, GETDATE()
    FROM [dbo].[tblContactUs]
    WHERE [contactUsID] IN (SELECT CAST([value] AS int) FROM STRING_SPLIT(@pContactUsID, ','));
    UPDATE [dbo].[tblContactUs]
    SET [queryStatusID] = @pStatusID, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [contactUsID] IN (SELECT CAST([value] AS int) FROM STRING_SPLIT(@pContactUsID, ','));
END
GO
