-- A seller's request to be featured from startDate to endDate. statusID: 1 pending, 2 accepted,
-- 3 rejected; an accepted and paid request features the seller on each day of its range.
CREATE TABLE [Profile].[tblSellerFeatureRequest]
(
    [requestID] int IDENTITY(1,1) PRIMARY KEY,
    [sellerID] int NOT NULL,
    [startDate] datetime NOT NULL,
    [endDate] datetime NOT NULL,
    [note] nvarchar(max) NULL,
    [amount] nvarchar(50) NULL,
    [statusID] int NOT NULL DEFAULT 1,
    [isPayed] bit NOT NULL DEFAULT 0,
    [adminProfileID] int NULL,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
