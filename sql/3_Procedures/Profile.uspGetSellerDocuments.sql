CREATE PROCEDURE [Profile].[uspGetSellerDocuments]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.[sellerID], s.[profileID], s.[FolderID], s.[NICNumber], s.[CNICFrontPic], s.[CNICBackPic],
        s.[NTNNumber], s.[logo], s.[bannarPhoto]
    FROM [Profile].[tblSeller] s
    WHERE s.[profileID] = @pProfileID AND s.[isDeleted] = 0
END
GO
