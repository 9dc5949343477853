CREATE PROCEDURE [Profile].[uspInsertUpdateSeller]
    @pProfileID int = NULL,
    @pUsername nvarchar(200) = NULL,
    @pPassword nvarchar(200) = NULL,
    @pFirstName nvarchar(100) = NULL,
    @pMiddleName nvarchar(100) = NULL,
    @pFolderID nvarchar(100) = NULL,
    @pLastName nvarchar(100) = NULL,
    @pMobile nvarchar(50) = NULL,
    @pPhoneNumber nvarchar(50) = NULL,
    @pTitleID int = NULL,
    @pGenderID int = NULL,
    @pMaritalStatusID int = NULL,
    @pDOB datetime = NULL,
    @pProfilePhoto nvarchar(500) = NULL,
    @pEmail nvarchar(200) = NULL,
    @pModifiedby nvarchar(200) = NULL,
    @pNICNumber nvarchar(50) = NULL,
    @pNationality nvarchar(100) = NULL,
    @pReligion nvarchar(100) = NULL,
    @pIsFeatured bit = 0,
    @pIsTopSeller bit = 0,
    @pAge int = NULL,
    @pBannarPhoto nvarchar(500) = NULL,
    @pWorkPhone nvarchar(50) = NULL,
    @pDeliveryRange nvarchar(50) = NULL,
    @pRegistrationStatusID int = 1,
    @pOfferDelivery bit = 0,
    @pDisplayTitle nvarchar(200) = NULL,
    @pDefaultCountryID int = NULL,
    @pDescription nvarchar(max) = NULL,
    @pRecordModified bit = 0,
    @pModificationVerified bit = 0,
    @pAddressTypeID int = 4,
    @pCountryID int = NULL,
    @pCityID int = NULL,
    @pPostalCode nvarchar(50) = NULL,
    @pAddress nvarchar(500) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vProfileID int = ISNULL(@pProfileID, 0);
    DECLARE @vSellerID int;
    DECLARE @vStatusID int;
    -- 0: the e-mail or username belongs to another profile; else the seller's profile ID.
    IF EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [isDeleted] = 0 AND [profileID] <> @vProfileID
        AND ([email] = @pEmail OR [username] = @pUsername))
    BEGIN
        SELECT 0 AS profileID;
        RETURN;
    END
    IF @vProfileID = 0
    BEGIN
        INSERT INTO [Profile].[tblUser] ([username], [password], [firstName], [middleName], [lastName], [mobile], [phoneNumber],
            [titleID], [genderID], [maritalStatusID], [countryID], [DOB], [profilePhoto], [email],
            [isSeller], [isGoogle], [isFacebook], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@pUsername, @pPassword, @pFirstName, @pMiddleName, @pLastName, @pMobile, @pPhoneNumber,
            @pTitleID, @pGenderID, @pMaritalStatusID, @pDefaultCountryID, @pDOB, @pProfilePhoto, @pEmail,
            1, 0, 0, 1, 0, GETDATE(), GETDATE());
        SET @vProfileID = SCOPE_IDENTITY();
    END
    ELSE
    BEGIN
        UPDATE [Profile].[tblUser]
        SET [username] = @pUsername, [password] = ISNULL(@pPassword, [password]), [firstName] = @pFirstName,
            [middleName] = @pMiddleName, [lastName] = @pLastName, [mobile] = @pMobile, [phoneNumber] = @pPhoneNumber,
            [titleID] = @pTitleID, [genderID] = @pGenderID, [maritalStatusID] = @pMaritalStatusID,
            [countryID] = @pDefaultCountryID, [DOB] = @pDOB, [profilePhoto] = ISNULL(@pProfilePhoto, [profilePhoto]),
            [email] = @pEmail, [isSeller] = 1, [dateModified] = GETDATE()
        WHERE [profileID] = @vProfileID;
    END
    SELECT @vStatusID = [registrationStatusID] FROM [Profile].[tblSeller] WHERE [profileID] = @vProfileID;
    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblSeller] WHERE [profileID] = @vProfileID)
        INSERT INTO [Profile].[tblSeller] ([profileID], [registrationStatusID], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@vProfileID, @pRegistrationStatusID, 1, 0, GETDATE(), GETDATE());
    SELECT @vSellerID = [sellerID] FROM [Profile].[tblSeller] WHERE [profileID] = @vProfileID;
    UPDATE [Profile].[tblSeller]
    SET [FolderID] = ISNULL(@pFolderID, [FolderID]), [NICNumber] = @pNICNumber, [nationality] = @pNationality,
        [religion] = @pReligion, [isFeatured] = @pIsFeatured, [isTopSeller] = @pIsTopSeller, [age] = @pAge,
        [bannarPhoto] = ISNULL(@pBannarPhoto, [bannarPhoto]), [workPhone] = @pWorkPhone, [deliveryRange] = @pDeliveryRange,
        [registrationStatusID] = @pRegistrationStatusID, [offerDelivery] = @pOfferDelivery, [displayTitle] = @pDisplayTitle,
        [description] = @pDescription, [recordModified] = @pRecordModified, [modificationVerified] = @pModificationVerified,
        [dateModified] = GETDATE()
    WHERE [sellerID] = @vSellerID;
    -- A new registration status is recorded in the seller's registration history.
    IF @vStatusID IS NULL OR @vStatusID <> @pRegistrationStatusID
        INSERT INTO [Profile].[tblSellerRegistrationHistory] ([sellerID], [profileID], [registrationStatusID], [dateCreated])
        VALUES (@vSellerID, @vProfileID, @pRegistrationStatusID, GETDATE());
    -- The address being replaced is kept in the seller's address history.
    IF EXISTS (SELECT 1 FROM [Profile].[tblUserAddress]
               WHERE [profileID] = @vProfileID AND [addressTypeID] = @pAddressTypeID AND [isDeleted] = 0)
    BEGIN
        INSERT INTO [Profile].[tblSellerAddressHistory] ([profileID], [addressTypeID], [countryID], [cityID], [postalCode], [address], [dateCreated])
        SELECT [profileID], [addressTypeID], [countryID], [cityID], [postalCode], [address], GETDATE()
        FROM [Profile].[tblUserAddress]
        WHERE [profileID] = @vProfileID AND [addressTypeID] = @pAddressTypeID AND [isDeleted] = 0
            AND (ISNULL([countryID], 0) <> ISNULL(@pCountryID, 0) OR ISNULL([cityID], 0) <> ISNULL(@pCityID, 0)
                OR ISNULL([postalCode], '') <> ISNULL(@pPostalCode, '') OR ISNULL([address], '') <> ISNULL(@pAddress, ''));
        UPDATE [Profile].[tblUserAddress]
        SET [countryID] = @pCountryID, [cityID] = @pCityID, [postalCode] = @pPostalCode, [address] = @pAddress,
            [dateModified] = GETDATE()
        WHERE [profileID] = @vProfileID AND [addressTypeID] = @pAddressTypeID AND [isDeleted] = 0;
    END
    ELSE
        INSERT INTO [Profile].[tblUserAddress] ([profileID], [addressTypeID], [countryID], [cityID], [postalCode], [address], [isActive], [isDeleted], [dateCreated])
        VALUES (@vProfileID, @pAddressTypeID, @pCountryID, @pCityID, @pPostalCode, @pAddress, 1, 0, GETDATE());
    SELECT @vProfileID AS profileID
END
GO
