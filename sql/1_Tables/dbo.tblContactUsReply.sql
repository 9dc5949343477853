CREATE TABLE [dbo].[tblContactUsReply]
(
    [contactUsReplyID] int IDENTITY(1,1) PRIMARY KEY,
    [contactUsID] int NOT NULL,
    [email] nvarchar(200) NULL,
    [reply] nvarchar(max) NULL,
    [createdBy] int NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
