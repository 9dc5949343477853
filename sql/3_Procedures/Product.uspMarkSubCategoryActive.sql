CREATE PROCEDURE [Product].[uspMarkSubCategoryActive]
    @pSubCategoryID int,
    @pProfileID int = NULL,
    @pIsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblSubCategory]
    SET [isActive] = @pIsActive, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [subCategoryID] = @pSubCategoryID
END
GO
