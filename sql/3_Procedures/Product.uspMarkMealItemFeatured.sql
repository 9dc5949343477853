CREATE PROCEDURE [Product].[uspMarkMealItemFeatured]
    @pMealID int,
    @pProfileID int = NULL,
    @pIsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblMeal]
    SET [isFeature] = @pIsActive, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [mealID] = @pMealID
END
GO
