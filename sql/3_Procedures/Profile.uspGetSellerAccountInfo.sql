CREATE PROCEDURE [Profile].[uspGetSellerAccountInfo]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [profileID], [sellerID], [accountTitle], [accountNumber], [bankName]
    FROM [Profile].[tblSeller]
    WHERE [profileID] = @pProfileID AND [isDeleted] = 0;
END
GO
