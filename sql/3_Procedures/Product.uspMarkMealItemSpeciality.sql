CREATE PROCEDURE [Product].[uspMarkMealItemSpeciality]
    @pMealID int,
    @pProfileID int = NULL,
    @pIsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblMeal]
    SET [isSpeciality] = @pIsActive, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [mealID] = @pMealID
END
GO
