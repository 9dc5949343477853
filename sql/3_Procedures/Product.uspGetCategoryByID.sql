CREATE PROCEDURE [Product].[uspGetCategoryByID]
    @pCategoryID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [categoryID], [name], [description], [isActive], [createdBy], [modifiedBy], [dateCreated]
    FROM [Product].[tblCategory]
    WHERE [categoryID] = @pCategoryID AND [isDeleted] = 0
END
GO
