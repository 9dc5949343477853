CREATE TABLE [Profile].[tblPackageDetail]
(
    [PackageDetailID] int IDENTITY(1,1) PRIMARY KEY,
    [PackageID] int NULL,
    [Week] int NULL,
    [Day] nvarchar(50) NULL,
    [MealsTime1] nvarchar(500) NULL,
    [MealTime2] nvarchar(500) NULL,
    [MealTime3] nvarchar(500) NULL,
    [MealTime4] nvarchar(500) NULL,
    [MealTime5] nvarchar(500) NULL,
    [isActive] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
