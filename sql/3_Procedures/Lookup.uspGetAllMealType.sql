CREATE PROCEDURE [Lookup].[uspGetAllMealType]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [mealTypeID], [title] FROM [Lookup].[tblMealType] ORDER BY [mealTypeID]
END
GO
