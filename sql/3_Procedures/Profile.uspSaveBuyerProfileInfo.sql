CREATE PROCEDURE [Profile].[uspSaveBuyerProfileInfo]
    @pCountryID int = NULL,
    @pProfileID int,
    @pFirstName nvarchar(100) = NULL,
    @pLastName nvarchar(100) = NULL,
    @pMobile nvarchar(50) = NULL,
    @pPhoneNumber nvarchar(50) = NULL,
    @pTitleID int = NULL,
    @pGenderID int = NULL,
    @pMaritalStatusID int = NULL,
    @pDOB datetime = NULL,
    @pProfilePhoto nvarchar(500) = NULL,
    @pAddress [dbo].[udtUserAddress] READONLY
AS
BEGIN
    SET NOCOUNT ON;
    -- 0: no such profile; else the profile's ID. A photo left NULL keeps the stored one.
    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [profileID] = @pProfileID AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS [profileID];
        RETURN;
    END

    UPDATE [Profile].[tblUser]
    SET [countryID] = @pCountryID, [firstName] = @pFirstName, [lastName] = @pLastName, [mobile] = @pMobile,
        [phoneNumber] = @pPhoneNumber, [titleID] = @pTitleID, [genderID] = @pGenderID,
        [maritalStatusID] = @pMaritalStatusID, [DOB] = @pDOB, [profilePhoto] = ISNULL(@pProfilePhoto, [profilePhoto]),
        [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;

    -- A sent address replaces the buyer's current address of the same type; the old one is kept
    -- as deleted.
    UPDATE [Profile].[tblUserAddress]
    SET [isActive] = 0, [isDeleted] = 1, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID AND [isDeleted] = 0
        AND [addressTypeID] IN (SELECT [addressTypeID] FROM @pAddress);

    INSERT INTO [Profile].[tblUserAddress] ([profileID], [addressTypeID], [countryID], [cityID], [postalCode], [address], [isActive], [isDeleted], [dateCreated])
    SELECT @pProfileID, [addressTypeID], [countryID], [cityID], [postalCode], [address], 1, 0, GETDATE()
    FROM @pAddress;

    SELECT @pProfileID AS [profileID];
END
GO
