CREATE PROCEDURE [Lookup].[uspGetAllAddOns]
    @pSubCatID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [optionID], [subCategoryID], [name], [price]
    FROM [Lookup].[tblAddOns]
    WHERE [subCategoryID] = @pSubCatID AND [isActive] = 1 AND [isDeleted] = 0
    ORDER BY [optionID]
END
GO
