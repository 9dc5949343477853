CREATE PROCEDURE [Product].[uspDeleteMealItem]
    @pMealID int,
    @pProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblMeal]
    SET [isDeleted] = 1, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [mealID] = @pMealID
END
GO
