CREATE PROCEDURE [dbo].[usInsertContactUsQuery]
    @pQuery nvarchar(max) = NULL,
    @pEmail nvarchar(200) = NULL,
    @pPhone nvarchar(50) = NULL,
    @pName nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO [dbo].[tblContactUs] ([email], [query], [queryTypeID], [queryStatusID], [isActive], [isDeleted], [dateModified], [dateCreated],
                [profileID], [isSeller], [isBuyer], [phone], [name])
    VALUES (@pEmail, @pQuery, 2, 1, 1, 0, GETDATE(), GETDATE(), 0, 0, 0, @pPhone, @pName);
END
GO
