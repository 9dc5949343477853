CREATE PROCEDURE [Lookup].[uspGetAllCategories]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [categoryID], [name] FROM [Product].[tblCategory] WHERE [isDeleted] = 0 ORDER BY [name]
END
GO
