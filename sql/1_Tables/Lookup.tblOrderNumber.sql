CREATE TABLE [Lookup].[tblOrderNumber]
(
    [OrderNumber] int PRIMARY KEY,
    [isFree] bit NOT NULL DEFAULT 0,
    [isDeleted] bit NOT NULL DEFAULT 0,
    [dateModified] datetime NULL
)
GO
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1001);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1002);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1003);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1004);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1005);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1006);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1007);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1008);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1009);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1010);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1011);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1012);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1013);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1014);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1015);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1016);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1017);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1018);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1019);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1020);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1021);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1022);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1023);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1024);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1025);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1026);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1027);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1028);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1029);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1030);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1031);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1032);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1033);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1034);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1035);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1036);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1037);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1038);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1039);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1040);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1041);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1042);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1043);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1044);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1045);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1046);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1047);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1048);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1049);
INSERT INTO [Lookup].[tblOrderNumber] ([OrderNumber]) VALUES (1050);
