CREATE TABLE [Profile].[tblSeller]
(
    [sellerID] int IDENTITY(1,1) PRIMARY KEY,
    [profileID] int NULL,
    [FolderID] nvarchar(100) NULL,
    [displayTitle] nvarchar(200) NULL,
    [description] nvarchar(max) NULL,
    [accountNumber] nvarchar(100) NULL,
    [accountTitle] nvarchar(200) NULL,
    [bankName] nvarchar(200) NULL,
    [NICNumber] nvarchar(50) NULL,
    [NTNNumber] nvarchar(50) NULL,
    [logo] nvarchar(500) NULL,
    [bannarPhoto] nvarchar(500) NULL,
    [PickupAddress] nvarchar(500) NULL,
    [registrationStatusID] int NULL,
    [CNICFrontPic] nvarchar(500) NULL,
    [CNICBackPic] nvarchar(500) NULL,
    [workPhone] nvarchar(50) NULL,
    [FoodCategory] nvarchar(500) NULL,
    [isSellerOftheDay] bit NOT NULL DEFAULT 0,
    [ratedCount] int NOT NULL DEFAULT 0,
    [avgRating] decimal(18,2) NOT NULL DEFAULT 0,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
