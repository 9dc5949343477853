CREATE PROCEDURE [Product].[uspMarkMealItemActive]
    @pMealID int,
    @pProfileID int = NULL,
    @pIsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblMeal]
    SET [isActive] = @pIsActive, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [mealID] = @pMealID
END
GO
