CREATE PROCEDURE [Product].[uspDeleteSubCategory]
    @pSubCategoryID int,
    @pProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblSubCategory]
    SET [isDeleted] = 1, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [subCategoryID] = @pSubCategoryID
END
GO
