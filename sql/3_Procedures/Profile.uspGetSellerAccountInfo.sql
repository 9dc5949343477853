CREATE PROCEDURE [Profile].[uspGetSellerAccountInfo]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [profileID], [sellerID], [accountTitle], [accountNumber], [bankName]
    FROM [Profile].[tblSeller]
    WHERE [profileID] = @pProfileID AND [isdeleted] = 0;
END
GO
