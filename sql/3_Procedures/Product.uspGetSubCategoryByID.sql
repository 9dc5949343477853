CREATE PROCEDURE [Product].[uspGetSubCategoryByID]
    @pSubCategoryID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.[subCategoryID], s.[categoryID], c.[name] AS categoryName, s.[name], s.[description], s.[isActive],
        s.[createdBy], s.[modifiedBy], s.[dateCreated]
    FROM [Product].[tblSubCategory] s
    LEFT JOIN [Product].[tblCategory] c ON c.[categoryID] = s.[categoryID]
    WHERE s.[subCategoryID] = @pSubCategoryID AND s.[isDeleted] = 0
END
GO
