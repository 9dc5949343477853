CREATE PROCEDURE [Lookup].[uspGetAllSubCategories]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [subCategoryID], [categoryID], [name] FROM [Product].[tblSubCategory] WHERE [isDeleted] = 0 ORDER BY [name]
END
GO
