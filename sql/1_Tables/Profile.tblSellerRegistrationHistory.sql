CREATE TABLE [Profile].[tblSellerRegistrationHistory]
(
    [historyID] int IDENTITY(1,1) PRIMARY KEY,
    [sellerID] int NOT NULL,
    [profileID] int NULL,
    [registrationStatusID] int NOT NULL,
    [modifiedBy] int NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
