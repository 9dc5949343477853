CREATE PROCEDURE [Profile].[uspInsertUpdateSellerPersonalInfo]
    @pDefaultCountryID int = NULL,
    @pProfileID int,
    @pFirstName nvarchar(100) = NULL,
    @pLastName nvarchar(100) = NULL,
    @pMobile nvarchar(50) = NULL,
    @pPhoneNumber nvarchar(50) = NULL,
    @pTitleID int = NULL,
    @pProfilePhoto nvarchar(500) = NULL,
    @pDescription nvarchar(max) = NULL,
    @pAddressTypeID int = 4,
    @pCountryID int = NULL,
    @pCityID int = NULL,
    @pPostalCode nvarchar(50) = NULL,
    @pAddress nvarchar(500) = NULL,
    @pPickupAddress nvarchar(500) = NULL,
    @pAccountTitle nvarchar(200) = NULL,
    @pAccountNumber nvarchar(100) = NULL,
    @pBankName nvarchar(200) = NULL,
    @pTitle nvarchar(200) = NULL,
    @pCNIC nvarchar(50) = NULL,
    @pNTN nvarchar(50) = NULL,
    @pBanner nvarchar(500) = NULL,
    @pCNICFrontPic nvarchar(500) = NULL,
    @pCNICBackPic nvarchar(500) = NULL,
    @plogo nvarchar(500) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    -- 0: no such profile; else the profile's ID. Pictures left NULL keep the stored ones.
    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [profileID] = @pProfileID AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS [profileID];
        RETURN;
    END

    UPDATE [Profile].[tblUser]
    SET [firstName] = @pFirstName, [lastName] = @pLastName, [mobile] = @pMobile, [phoneNumber] = @pPhoneNumber,
        [titleID] = @pTitleID, [profilePhoto] = ISNULL(@pProfilePhoto, [profilePhoto]),
        [countryID] = @pDefaultCountryID, [isSeller] = 1, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;

    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblSeller] WHERE [profileID] = @pProfileID)
        INSERT INTO [Profile].[tblSeller] ([profileID], [registrationStatusID], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@pProfileID, 1, 1, 0, GETDATE(), GETDATE());

    UPDATE [Profile].[tblSeller]
    SET [description] = @pDescription, [PickupAddress] = @pPickupAddress, [accountTitle] = @pAccountTitle,
        [accountNumber] = @pAccountNumber, [bankName] = @pBankName, [displayTitle] = @pTitle,
        [NICNumber] = @pCNIC, [NTNNumber] = @pNTN,
        [bannarPhoto] = ISNULL(@pBanner, [bannarPhoto]), [CNICFrontPic] = ISNULL(@pCNICFrontPic, [CNICFrontPic]),
        [CNICBackPic] = ISNULL(@pCNICBackPic, [CNICBackPic]), [logo] = ISNULL(@plogo, [logo]),
        [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;

    IF EXISTS (SELECT 1 FROM [Profile].[tblUserAddress]
               WHERE [profileID] = @pProfileID AND [addressTypeID] = @pAddressTypeID AND [isDeleted] = 0)
        UPDATE [Profile].[tblUserAddress]
        SET [countryID] = @pCountryID, [cityID] = @pCityID, [postalCode] = @pPostalCode, [address] = @pAddress,
            [dateModified] = GETDATE()
        WHERE [profileID] = @pProfileID AND [addressTypeID] = @pAddressTypeID AND [isDeleted] = 0;
    ELSE
        INSERT INTO [Profile].[tblUserAddress] ([profileID], [addressTypeID], [countryID], [cityID], [postalCode], [address], [isActive], [isDeleted], [dateCreated])
        VALUES (@pProfileID, @pAddressTypeID, @pCountryID, @pCityID, @pPostalCode, @pAddress, 1, 0, GETDATE());

    SELECT @pProfileID AS [profileID];
END
GO
