CREATE PROCEDURE [Product].[uspMarkDealActive]
    @pDealID int,
    @pProfileID int = NULL,
    @pIsActive bit
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblDeal]
    SET [isActive] = @pIsActive, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [dealID] = @pDealID
END
GO
