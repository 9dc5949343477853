CREATE PROCEDURE [Product].[uspMarkCategoryActive]
    @pCategoryID int,
    @pProfileID int = NULL,
    @pIsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblCategory]
    SET [isActive] = @pIsActive, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [categoryID] = @pCategoryID
END
GO
