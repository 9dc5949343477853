CREATE PROCEDURE [Profile].[uspInsertUpdateBuyer]
    @pProfileID int = NULL,
    @pUsername nvarchar(200) = NULL,
    @pPassword nvarchar(200) = NULL,
    @pFirstName nvarchar(100) = NULL,
    @pMiddleName nvarchar(100) = NULL,
    @pLastName nvarchar(100) = NULL,
    @pMobile nvarchar(50) = NULL,
    @pPhoneNumber nvarchar(50) = NULL,
    @pTitleID int = NULL,
    @pGenderID int = NULL,
    @pMaritalStatusID int = NULL,
    @pCountryID int = NULL,
    @pDOB datetime = NULL,
    @pProfilePhoto nvarchar(500) = NULL,
    @pEmail nvarchar(200) = NULL,
    @pModifiedby nvarchar(200) = NULL,
    @pAddress [dbo].[udtUserAddress] READONLY
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vProfileID int = ISNULL(@pProfileID, 0);
    -- 0: the e-mail or username belongs to another profile; else the buyer's ID.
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
            @pTitleID, @pGenderID, @pMaritalStatusID, @pCountryID, @pDOB, @pProfilePhoto, @pEmail,
            0, 0, 0, 1, 0, GETDATE(), GETDATE());
        SET @vProfileID = SCOPE_IDENTITY();
    END
    ELSE
    BEGIN
        UPDATE [Profile].[tblUser]
        SET [username] = @pUsername, [password] = ISNULL(@pPassword, [password]), [firstName] = @pFirstName,
            [middleName] = @pMiddleName, [lastName] = @pLastName, [mobile] = @pMobile, [phoneNumber] = @pPhoneNumber,
            [titleID] = @pTitleID, [genderID] = @pGenderID, [maritalStatusID] = @pMaritalStatusID, [countryID] = @pCountryID,
            [DOB] = @pDOB, [profilePhoto] = ISNULL(@pProfilePhoto, [profilePhoto]), [email] = @pEmail, [dateModified] = GETDATE()
        WHERE [profileID] = @vProfileID;
    END
    -- The addresses sent replace the stored ones; an empty list leaves them as they are.
    IF EXISTS (SELECT 1 FROM @pAddress)
    BEGIN
        UPDATE [Profile].[tblUserAddress]
        SET [isDeleted] = 1, [dateModified] = GETDATE()
        WHERE [profileID] = @vProfileID AND [isDeleted] = 0;
        INSERT INTO [Profile].[tblUserAddress] ([profileID], [addressTypeID], [countryID], [cityID], [postalCode], [address], [isActive], [isDeleted], [dateCreated])
        SELECT @vProfileID, ISNULL([addressTypeID], 1), [countryID], [cityID], [postalCode], [address], 1, 0, GETDATE()
        FROM @pAddress;
    END
    SELECT @vProfileID AS profileID
END
GO
