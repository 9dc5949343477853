CREATE PROCEDURE [Profile].[uspInsertUpdateSellerInfo]
    @pProfileID int,
    @plineAddress nvarchar(500) = NULL,
    @pAccountTitle nvarchar(200) = NULL,
    @pBankName nvarchar(200) = NULL,
    @paccountNumber nvarchar(100) = NULL,
    @pNICNumber nvarchar(50) = NULL,
    @pNationality nvarchar(100) = NULL,
    @pLogo nvarchar(500) = NULL,
    @pOfferDelivery bit = 0,
    @pDisplayTitle nvarchar(200) = NULL,
    @pDescription nvarchar(max) = NULL,
    @pDeliveryRange nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    -- 0: no such profile; else the profile's ID. A logo left NULL keeps the stored one.
    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [profileID] = @pProfileID AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS [profileID];
        RETURN;
    END

    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblSeller] WHERE [profileID] = @pProfileID)
        INSERT INTO [Profile].[tblSeller] ([profileID], [registrationStatusID], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@pProfileID, 1, 1, 0, GETDATE(), GETDATE());

    UPDATE [Profile].[tblSeller]
    SET [PickupAddress] = @plineAddress, [accountTitle] = @pAccountTitle, [bankName] = @pBankName,
        [accountNumber] = @paccountNumber, [NICNumber] = @pNICNumber, [nationality] = @pNationality,
        [logo] = ISNULL(@pLogo, [logo]), [offerDelivery] = @pOfferDelivery, [displayTitle] = @pDisplayTitle,
        [description] = @pDescription, [deliveryRange] = @pDeliveryRange, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;

    SELECT @pProfileID AS [profileID];
END
GO
