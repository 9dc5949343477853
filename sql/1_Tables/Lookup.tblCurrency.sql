CREATE TABLE [Lookup].[tblCurrency]
(
    [currencyID] int IDENTITY(1,1) PRIMARY KEY,
    [code] nvarchar(10) NOT NULL,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblCurrency] ([code], [title]) VALUES
       (N'PKR', N'Pakistani Rupee'),
       (N'USD', N'US Dollar'),
       (N'GBP', N'Pound Sterling'),
       (N'AED', N'UAE Dirham')
GO
