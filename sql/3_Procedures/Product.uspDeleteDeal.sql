CREATE PROCEDURE [Product].[uspDeleteDeal]
    @pDealID int,
    @pProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Product].[tblDeal]
    SET [isDeleted] = 1, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
    WHERE [dealID] = @pDealID
END
GO
