CREATE PROCEDURE [Profile].[uspGetSellerWorkInfo]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [profileID], [sellerID], [NICNumber], [nationality], [bannarPhoto], [offerDelivery], [displayTitle],
        [deliveryRange], [description], [logo], [PickupAddress] AS [lineAddress]
    FROM [Profile].[tblSeller]
    WHERE [profileID] = @pProfileID AND [isDeleted] = 0;
END
GO
