CREATE PROCEDURE [Product].[uspDeleteCategory]
    @pCategoryID int,
    @pProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblCategory]
    SET [isDeleted] = 1, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [categoryID] = @pCategoryID
END
GO
