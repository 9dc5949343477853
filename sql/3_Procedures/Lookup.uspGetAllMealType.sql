CREATE PROCEDURE [Lookup].[uspGetAllMealType]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [mealTypeID], [mealType] FROM [Lookup].[tblMealType] WHERE [isDeleted] = 0 ORDER BY [mealTypeID]
END
GO
