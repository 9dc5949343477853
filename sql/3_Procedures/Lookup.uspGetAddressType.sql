CREATE PROCEDURE [Lookup].[uspGetAddressType]
AS
BEGIN
    SET NOCOUNT ON;

    SELECT [addressTypeID], [addressType]
    FROM [Lookup].[tblAddressType]
    WHERE [isActive] = 1 AND [isDeleted] = 0
    ORDER BY [addressTypeID];
END
GO
