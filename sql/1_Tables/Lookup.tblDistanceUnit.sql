CREATE TABLE [Lookup].[tblDistanceUnit]
(
    [distanceUnitID] int IDENTITY(1,1) PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblDistanceUnit] ([title]) VALUES
       (N'Kilometre'),
       (N'Mile')
GO
