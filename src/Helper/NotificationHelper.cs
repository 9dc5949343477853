/*
 * Reads and writes notification rows in tblNotification using SqlClient. Each method takes a
 * connection string, opens its own SqlConnection, runs one parameterized command and closes the
 * connection before returning, so no state is shared between calls. The read methods copy each
 * non-null column onto an Entity.Notification; the list queries also join seller, user, country,
 * city, type and group tables to fill in display names. The paged list, the count and the top-five
 * list all select rows where the profile is either sender or receiver, newest first. The insert
 * returns the new row's identity, and the status update sets the read flag on one row by ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AsyncDataAdapter;
using System.Data.SqlClient;
using System.Data;
using Utilities;

namespace DAL.Helper
{
    /// <summary>
    /// Holds no fields, so one instance can be reused for any number of calls and connection
    /// strings.
    /// </summary>
    public class NotificationHelper
    {
        public NotificationHelper() { }
        /// <summary>
        /// Loads one notification by primary key. If no row matches, the caller gets a
        /// default-constructed entity rather than null, so check notificationID to tell a miss from
        /// a hit.
        /// </summary>
        public Entity.Notification GetNotificationByID(int NotificationID, string con)
        {

            string cmdText = @"select * from [tblNotification] where [notificationID] = @NotificationID";
            using (SqlConnection sqlConnection = new SqlConnection(con))
            {
                SqlCommand cmd = new SqlCommand(cmdText, sqlConnection);
                sqlConnection.Open();
                cmd.Parameters.Add("@NotificationID", SqlDbType.Int).Value = NotificationID;
                // The entity is created before the read loop; that is what makes an unmatched ID
                // return an empty object instead of null.
                Entity.Notification Notification = new Entity.Notification();
               
                SqlDataReader dataReader = cmd.ExecuteReader();
                // The loop writes to the same object on every row, so if more than one row came
                // back the last row's values would win.
                while (dataReader.Read())
                {
                    // A column is copied only when it is not DBNull, so a NULL in the table leaves
                    // the entity's default value in place.
                    if (dataReader["notificationID"] != DBNull.Value) { Notification.notificationID = Convert.ToInt32(dataReader["notificationID"]); }
                    if (dataReader["senderID"] != DBNull.Value) { Notification.senderID = Convert.ToInt32(dataReader["senderID"]); }
                    if (dataReader["receiverID"] != DBNull.Value) { Notification.receiverID = Convert.ToInt32(dataReader["receiverID"]); }
                    if (dataReader["modifiedBy"] != DBNull.Value) { Notification.modifiedBy = Convert.ToInt32(dataReader["modifiedBy"]); }
                    // The table column is notificationType, but its numeric value goes into
                    // notificationTypeID; the notificationType text field is left unset by this
                    // method.
                    if (dataReader["notificationType"] != DBNull.Value) { Notification.notificationTypeID = Convert.ToInt32(dataReader["notificationType"]); }
                    if (dataReader["groupID"] != DBNull.Value) { Notification.groupID = Convert.ToInt32(dataReader["groupID"]); }
                    if (dataReader["countryID"] != DBNull.Value) { Notification.countryID = Convert.ToInt32(dataReader["countryID"]); }
                    if (dataReader["cityID"] != DBNull.Value) { Notification.cityID = Convert.ToInt32(dataReader["cityID"]); }
                    if (dataReader["title"] != DBNull.Value) { Notification.title = Convert.ToString(dataReader["title"]); }
                    if (dataReader["notice"] != DBNull.Value) { Notification.notice = Convert.ToString(dataReader["notice"]); }
                    if (dataReader["isGroupNotice"] != DBNull.Value) { Notification.isGroupNotice = Convert.ToBoolean(dataReader["isGroupNotice"]); }
                    if (dataReader["isActive"] != DBNull.Value) { Notification.isActive = Convert.ToBoolean(dataReader["isActive"]); }
                    if (dataReader["isDeleted"] != DBNull.Value) { Notification.isDeleted = Convert.ToBoolean(dataReader["isDeleted"]); }
                    if (dataReader["dateModified"] != DBNull.Value) { Notification.dateModified = Convert.ToDateTime(dataReader["dateModified"]); }
                    if (dataReader["dateCreated"] != DBNull.Value) { Notification.dateCreated = Convert.ToDateTime(dataReader["dateCreated"]); }
                    if (dataReader["isSeller"] != DBNull.Value) { Notification.isSeller = Convert.ToBoolean(dataReader["isSeller"]); }
                   
                }
                // Returning inside the using block still disposes the connection after the entity
                // has been built.
                return Notification;
            }
        }
        /// <summary>
        /// Returns one page of a profile's notifications. StartIndex is a 1-based page number, not
        /// a row offset: with StartIndex 3 and PageSize 10 the query skips 20 rows and returns rows
        /// 21 to 30.
        /// </summary>
        public List<Entity.Notification> Notifications(int ProfileID, string con, Int32 StartIndex, Int32 PageSize)
        {
            // For group notices the text falls back from title to notice. For other notices a null
            // notice becomes an empty string.
            string cmdText = @"select noti.[notificationID],ISNULL(noti.[senderID],0) as senderID,Sender.firstName As Sender,ISNULL(noti.[receiverID],0) as receiverID,CASE WHEN noti.isGroupNotice=1 THEN isnull(noti.[title],noti.[notice]) ELSE isnull(noti.[notice],'') END as notice,ISNULL(ISNULL(logo,bannarPhoto),'Logo-small.png') as logo,Sender.profilePhoto";
            // The title column is lowercased. For group notices it is the notification type's
            // title; for other notices it is the notification's own title. The logo is the first
            // non-null of logo and bannarPhoto, otherwise the fixed file name.
            cmdText += @",noti.[notificationType] as notificationTypeID,typ.title as notificationType,ISNULL(noti.[isRead],0) as [isRead],noti.[isActive],noti.[isDeleted],noti.[dateModified],noti.[dateCreated],noti.[modifiedBy],LOWER(CASE WHEN noti.isGroupNotice=1 THEN typ.title ELSE noti.title END) as title,ISNULL(noti.[countryID],0) as [countryID]";
            // COUNT(1) OVER() is evaluated before OFFSET/FETCH, so every row on a page carries the
            // total number of matches. For example, 47 matches give TotalRecords 47 on each row of
            // every page.
            cmdText += @",cont.country as country,ISNULL(noti.[cityID],0) as cityID,cit.[city] as city,ISNULL(noti.[groupID],0) as groupID,noti.noticeDate,grp.title as groupTitle,noti.[isGroupNotice],noti.isSeller,Count(1) over()	AS TotalRecords ";
			cmdText += " FROM [dbo].[tblNotification] as noti";
            // Outer joins keep notifications whose sender or lookup rows are missing; those name
            // columns come back NULL and the mapping below then leaves them unset.
            cmdText += " LEFT  OUTER  JOIN Profile.tblSeller as sel ON sel.profileID=noti.senderID";
            cmdText += " Left join [Profile].[tblUser] as Sender ON Sender.profileID=noti.senderID";
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblCountry] as cont ON cont.countryID=noti.countryID";
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblCity] as cit ON cit.cityID=noti.cityID";
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblNotificationType] as typ ON typ.notificationTypeID=noti.notificationType";
			// The filter reads the raw senderID and receiverID columns, so the ISNULL defaults in
			// the select list do not affect which rows match. Descending dateCreated gives newest
			// first, and OFFSET needs this ordering to slice pages.
			cmdText += " LEFT  OUTER  JOIN [Lookup].[tblNotificationGroup] as grp ON grp.notificationGroupID=noti.groupID where senderID = @ProfileID OR receiverID = @ProfileID order By noti.[dateCreated] desc";
            // SQL Server rejects a negative OFFSET and a FETCH count below one, so StartIndex 0 or
            // PageSize 0 makes ExecuteReader throw rather than return an empty list.
            cmdText += " OFFSET @Take * (@Skip - 1) ROWS FETCH NEXT @Take ROWS ONLY ";
            using (SqlConnection sqlConnection = new SqlConnection(con))
            {
                // The list is created before the query runs, so a profile with no notifications
                // gets an empty list, never null.
                List<Entity.Notification> NotificationsList = new List<Entity.Notification>();
                SqlCommand cmd = new SqlCommand(cmdText, sqlConnection);
                sqlConnection.Open();
                cmd.Parameters.Add("@ProfileID", SqlDbType.Int).Value = ProfileID;
                // Skip and Take are sent as bigint, so @Take * (@Skip - 1) is computed in 64-bit
                // arithmetic and cannot overflow for large page numbers.
                cmd.Parameters.Add("@Skip", SqlDbType.BigInt).Value = StartIndex;
                cmd.Parameters.Add("@Take", SqlDbType.BigInt).Value = PageSize;
                SqlDataReader dataReader = cmd.ExecuteReader();
                while (dataReader.Read())
                {
                    Entity.Notification Notification = new Entity.Notification();
                    if (dataReader["notificationID"] != DBNull.Value) { Notification.notificationID = Convert.ToInt32(dataReader["notificationID"]); }
                    if (dataReader["senderID"] != DBNull.Value) { Notification.senderID = Convert.ToInt32(dataReader["senderID"]); }
                    // Sender is the sending user's first name from the joined user table; it stays
                    // null when senderID has no matching user.
                    if (dataReader["Sender"] != DBNull.Value) { Notification.Sender = Convert.ToString(dataReader["Sender"]); }
                    if (dataReader["receiverID"] != DBNull.Value) { Notification.receiverID = Convert.ToInt32(dataReader["receiverID"]); }
                    if (dataReader["modifiedBy"] != DBNull.Value) { Notification.modifiedBy = Convert.ToInt32(dataReader["modifiedBy"]); }
                    if (dataReader["notificationTypeID"] != DBNull.Value) { Notification.notificationTypeID = Convert.ToInt32(dataReader["notificationTypeID"]); }
                    if (dataReader["groupID"] != DBNull.Value) { Notification.groupID = Convert.ToInt32(dataReader["groupID"]); }
                    if (dataReader["countryID"] != DBNull.Value) { Notification.countryID = Convert.ToInt32(dataReader["countryID"]); }
                    if (dataReader["cityID"] != DBNull.Value) { Notification.cityID = Convert.ToInt32(dataReader["cityID"]); }
                    if (dataReader["title"] != DBNull.Value) { Notification.title = Convert.ToString(dataReader["title"]); }
                    if (dataReader["notice"] != DBNull.Value) { Notification.notice = Convert.ToString(dataReader["notice"]); }
                    if (dataReader["notificationType"] != DBNull.Value) { Notification.notificationType = Convert.ToString(dataReader["notificationType"]); }
                    if (dataReader["groupTitle"] != DBNull.Value) { Notification.groupTitle = Convert.ToString(dataReader["groupTitle"]); }
                    if (dataReader["country"] != DBNull.Value) { Notification.country = Convert.ToString(dataReader["country"]); }
                    if (dataReader["city"] != DBNull.Value) { Notification.city = Convert.ToString(dataReader["city"]); }
                    if (dataReader["logo"] != DBNull.Value) { Notification.logo = Convert.ToString(dataReader["logo"]); }
                    // isRead is wrapped in ISNULL in the query, so unread rows with a NULL flag
                    // arrive as false rather than being skipped.
                    if (dataReader["isRead"] != DBNull.Value) { Notification.isRead = Convert.ToBoolean(dataReader["isRead"]); }
                    if (dataReader["isGroupNotice"] != DBNull.Value) { Notification.isGroupNotice = Convert.ToBoolean(dataReader["isGroupNotice"]); }
                    // noticeDate sets both the raw date and its display text from
                    // DateFormater.TimeAgo; when noticeDate is NULL, both stay unset.
                    if (dataReader["noticeDate"] != DBNull.Value) {
                        Notification.noticeDate = Convert.ToDateTime(dataReader["noticeDate"]);
                        Notification.NoticeDateString = Utilities.DateFormater.TimeAgo(Notification.noticeDate);
                    }
                    // With PageSize 10 and TotalRecords 47, a caller can work out that five pages
                    // exist without running a second query.
                    if (dataReader["TotalRecords"] != DBNull.Value) { Notification.TotalRecords = Convert.ToInt32(dataReader["TotalRecords"]); }
                    if (dataReader["isActive"] != DBNull.Value) { Notification.isActive = Convert.ToBoolean(dataReader["isActive"]); }
                    if (dataReader["isDeleted"] != DBNull.Value) { Notification.isDeleted = Convert.ToBoolean(dataReader["isDeleted"]); }
                    if (dataReader["dateModified"] != DBNull.Value) { Notification.dateModified = Convert.ToDateTime(dataReader["dateModified"]); }
                    if (dataReader["dateCreated"] != DBNull.Value) { Notification.dateCreated = Convert.ToDateTime(dataReader["dateCreated"]); }
                    if (dataReader["isSeller"] != DBNull.Value) { Notification.isSeller = Convert.ToBoolean(dataReader["isSeller"]); }
                    // The query aliases this column as profilePhoto; the reader's name lookup
                    // falls back to a case-insensitive match, so ProfilePhoto still finds it.
                    if (dataReader["ProfilePhoto"] != DBNull.Value) { Notification.ProfilePhoto = Convert.ToString(dataReader["ProfilePhoto"]); }

                    // Each row gets a new entity, so entities in the returned list never share
                    // state.
                    NotificationsList.Add(Notification);
                }
                return NotificationsList;
            }
        }
        /// <summary>
        /// Counts a profile's notifications by running the same filter without paging and adding
        /// one blank entity per row read; the list's length is the result. The computed columns and
        /// TotalRecords are selected but never read.
        /// </summary>
        public Int32 NotificationsCount(int ProfileID, string con)
        {
            string cmdText = @"select noti.[notificationID],ISNULL(noti.[senderID],0) as senderID,ISNULL(noti.[receiverID],0) as receiverID,CASE WHEN noti.isGroupNotice=1 THEN isnull(noti.[title],noti.[notice]) ELSE isnull(noti.[notice],'') END as notice,ISNULL(ISNULL(logo,bannarPhoto),'Logo-small.png') as logo";
            cmdText += @",noti.[notificationType] as notificationTypeID,ISNULL(noti.[isRead],0) as [isRead],noti.[isActive],noti.[isDeleted],noti.[dateModified],noti.[dateCreated],LOWER(CASE WHEN noti.isGroupNotice=1 THEN typ.title ELSE noti.title END) as title,ISNULL(noti.[countryID],0) as [countryID]";
            cmdText += @",cont.country as country,ISNULL(noti.[cityID],0) as cityID,cit.[city] as city,ISNULL(noti.[groupID],0) as groupID,noti.noticeDate,grp.title as groupTitle,noti.[isGroupNotice],Count(1) over()	AS TotalRecords ";
            cmdText += " FROM [dbo].[tblNotification] as noti";
            cmdText += " LEFT  OUTER  JOIN Profile.tblSeller as sel ON sel.profileID=noti.senderID";
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblCountry] as cont ON cont.countryID=noti.countryID";
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblCity] as cit ON cit.cityID=noti.cityID";
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblNotificationType] as typ ON typ.notificationTypeID=noti.notificationType";
            // Same join and filter as the paged query, minus the user join, so this count matches
            // the paged query's TotalRecords for the same profile.
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblNotificationGroup] as grp ON grp.notificationGroupID=noti.groupID where senderID = @ProfileID OR receiverID = @ProfileID order By noti.[dateCreated] desc";
            using (SqlConnection sqlConnection = new SqlConnection(con))
            {
                List<Entity.Notification> NotificationsList = new List<Entity.Notification>();
                SqlCommand cmd = new SqlCommand(cmdText, sqlConnection);
                sqlConnection.Open();
                cmd.Parameters.Add("@ProfileID", SqlDbType.Int).Value = ProfileID;
                SqlDataReader dataReader = cmd.ExecuteReader();
                // Every matching row is streamed from the server just to be counted, so the cost
                // grows with the number of notifications the profile has.
                while (dataReader.Read())
                {
                    Entity.Notification Notification = new Entity.Notification();
                    // The entities are placeholders and are discarded; only how many were added
                    // matters.
                    NotificationsList.Add(Notification);
                }
                return NotificationsList.Count;
            }
        }
        /// <summary>
        /// Returns the five newest notifications for a profile. It uses the same select list, joins
        /// and mapping as the paged list, but uses TOP 5 instead of OFFSET/FETCH, so no page
        /// arguments are needed.
        /// </summary>
        public List<Entity.Notification> GetTopNotifications(int ProfileID, string con)
        {
            // TOP is applied after ORDER BY, so these are the five most recently created rows;
            // fewer come back when the profile has fewer than five.
            string cmdText = @"select top 5 noti.[notificationID],ISNULL(noti.[senderID],0) as senderID,Sender.firstName As Sender,ISNULL(noti.[receiverID],0) as receiverID,CASE WHEN noti.isGroupNotice=1 THEN isnull(noti.[title],noti.[notice]) ELSE isnull(noti.[notice],'') END as notice,ISNULL(ISNULL(logo,bannarPhoto),'Logo-small.png') as logo,Sender.profilePhoto";
            cmdText += @",noti.[notificationType] as notificationTypeID,typ.title as notificationType,ISNULL(noti.[isRead],0) as [isRead],noti.[isActive],noti.[isDeleted],noti.[dateModified],noti.[dateCreated],noti.[modifiedBy],LOWER(CASE WHEN noti.isGroupNotice=1 THEN typ.title ELSE noti.title END) as title,ISNULL(noti.[countryID],0) as [countryID]";
            // The window count is computed before TOP trims the rows, so with 12 matches each of
            // the five rows reports TotalRecords 12.
            cmdText += @",cont.country as country,ISNULL(noti.[cityID],0) as cityID,cit.[city] as city,ISNULL(noti.[groupID],0) as groupID,noti.noticeDate,grp.title as groupTitle,noti.[isGroupNotice],noti.isSeller,Count(1) over()	AS TotalRecords ";
			cmdText += " FROM [dbo].[tblNotification] as noti";
            cmdText += " LEFT  OUTER  JOIN Profile.tblSeller as sel ON sel.profileID=noti.senderID";
            cmdText += " Left join [Profile].[tblUser] as Sender ON Sender.profileID=noti.senderID";
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblCountry] as cont ON cont.countryID=noti.countryID";
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblCity] as cit ON cit.cityID=noti.cityID";
            cmdText += " LEFT  OUTER  JOIN [Lookup].[tblNotificationType] as typ ON typ.notificationTypeID=noti.notificationType";
			cmdText += " LEFT  OUTER  JOIN [Lookup].[tblNotificationGroup] as grp ON grp.notificationGroupID=noti.groupID where senderID = @ProfileID OR receiverID = @ProfileID order By noti.[dateCreated] desc";
            using (SqlConnection sqlConnection = new SqlConnection(con))
            {
                // An empty list is returned when nothing matches.
                List<Entity.Notification> NotificationsList = new List<Entity.Notification>();
                SqlCommand cmd = new SqlCommand(cmdText, sqlConnection);
                sqlConnection.Open();
                cmd.Parameters.Add("@ProfileID", SqlDbType.Int).Value = ProfileID;
                SqlDataReader dataReader = cmd.ExecuteReader();
                while (dataReader.Read())
                {
                    Entity.Notification Notification = new Entity.Notification();
                    if (dataReader["notificationID"] != DBNull.Value) { Notification.notificationID = Convert.ToInt32(dataReader["notificationID"]); }
                    if (dataReader["senderID"] != DBNull.Value) { Notification.senderID = Convert.ToInt32(dataReader["senderID"]); }
                    if (dataReader["Sender"] != DBNull.Value) { Notification.Sender = Convert.ToString(dataReader["Sender"]); }
                    if (dataReader["receiverID"] != DBNull.Value) { Notification.receiverID = Convert.ToInt32(dataReader["receiverID"]); }
                    if (dataReader["modifiedBy"] != DBNull.Value) { Notification.modifiedBy = Convert.ToInt32(dataReader["modifiedBy"]); }
                    if (dataReader["notificationTypeID"] != DBNull.Value) { Notification.notificationTypeID = Convert.ToInt32(dataReader["notificationTypeID"]); }
                    if (dataReader["groupID"] != DBNull.Value) { Notification.groupID = Convert.ToInt32(dataReader["groupID"]); }
                    if (dataReader["countryID"] != DBNull.Value) { Notification.countryID = Convert.ToInt32(dataReader["countryID"]); }
                    if (dataReader["cityID"] != DBNull.Value) { Notification.cityID = Convert.ToInt32(dataReader["cityID"]); }
                    if (dataReader["title"] != DBNull.Value) { Notification.title = Convert.ToString(dataReader["title"]); }
                    if (dataReader["notice"] != DBNull.Value) { Notification.notice = Convert.ToString(dataReader["notice"]); }
                    if (dataReader["notificationType"] != DBNull.Value) { Notification.notificationType = Convert.ToString(dataReader["notificationType"]); }
                    if (dataReader["groupTitle"] != DBNull.Value) { Notification.groupTitle = Convert.ToString(dataReader["groupTitle"]); }
                    if (dataReader["country"] != DBNull.Value) { Notification.country = Convert.ToString(dataReader["country"]); }
                    if (dataReader["city"] != DBNull.Value) { Notification.city = Convert.ToString(dataReader["city"]); }
                    if (dataReader["logo"] != DBNull.Value) { Notification.logo = Convert.ToString(dataReader["logo"]); }
                    if (dataReader["isRead"] != DBNull.Value) { Notification.isRead = Convert.ToBoolean(dataReader["isRead"]); }
                    if (dataReader["isGroupNotice"] != DBNull.Value) { Notification.isGroupNotice = Convert.ToBoolean(dataReader["isGroupNotice"]); }
                    // As in the paged list, NoticeDateString is filled only when noticeDate is
                    // present.
                    if (dataReader["noticeDate"] != DBNull.Value) {
                        Notification.noticeDate = Convert.ToDateTime(dataReader["noticeDate"]);
                        Notification.NoticeDateString = Utilities.DateFormater.TimeAgo(Notification.noticeDate);
                    }
                    if (dataReader["TotalRecords"] != DBNull.Value) { Notification.TotalRecords = Convert.ToInt32(dataReader["TotalRecords"]); }
                    if (dataReader["isActive"] != DBNull.Value) { Notification.isActive = Convert.ToBoolean(dataReader["isActive"]); }
                    if (dataReader["isDeleted"] != DBNull.Value) { Notification.isDeleted = Convert.ToBoolean(dataReader["isDeleted"]); }
                    if (dataReader["dateModified"] != DBNull.Value) { Notification.dateModified = Convert.ToDateTime(dataReader["dateModified"]); }
                    if (dataReader["dateCreated"] != DBNull.Value) { Notification.dateCreated = Convert.ToDateTime(dataReader["dateCreated"]); }
                    if (dataReader["isSeller"] != DBNull.Value) { Notification.isSeller = Convert.ToBoolean(dataReader["isSeller"]); }
                    // Relies on the same case-insensitive lookup as the paged list for the
                    // profilePhoto alias.
                    if (dataReader["ProfilePhoto"] != DBNull.Value) { Notification.ProfilePhoto = Convert.ToString(dataReader["ProfilePhoto"]); }

                    NotificationsList.Add(Notification);
                }
                return NotificationsList;
            }
        }
        /// <summary>
        /// Inserts one notification and returns its new identity, also writing that ID back into
        /// the passed entity. isActive is always 1, isDeleted always 0, and both dateCreated and
        /// dateModified come from the server clock, whatever the entity holds.
        /// </summary>
        public int? InsertNotification(Entity.Notification Notification, string connectionString)
        {
            string cmdText = @"INSERT INTO [tblNotification] (senderID,[receiverID],[modifiedBy],[notificationType],[groupID],[countryID],[cityID],[title],[notice],[isGroupNotice],[isActive],[isDeleted],[dateModified],[dateCreated],[isSeller],[isRead])";
            // The INSERT and SELECT scope_identity() run in one batch on one connection, so
            // ExecuteScalar gets the identity created by this statement and not one created in
            // another scope.
            cmdText += " VALUES (@senderID,@receiverID,@modifiedBy,@notificationTypeID,@groupID,@countryID,@cityID,@title,@notice,@isGroupNotice,1,0,getDate(),getDate(),@isSeller,@isRead); Select scope_identity()";
            using (SqlConnection sqlConnection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(cmdText, sqlConnection);
                sqlConnection.Open();
                // A null sender, receiver or modifier is stored as 0 rather than NULL, so later
                // reads see 0 instead of a missing value.
                cmd.Parameters.Add("@senderID", System.Data.SqlDbType.Int).Value = Notification.senderID != null ? Notification.senderID : 0;
                cmd.Parameters.Add("@receiverID", System.Data.SqlDbType.Int).Value = Notification.receiverID != null ? Notification.receiverID : 0;
                cmd.Parameters.Add("@modifiedBy", System.Data.SqlDbType.Int).Value = Notification.modifiedBy != null ? Notification.modifiedBy : 0;
                // Type, group, country and city IDs are passed through without any defaulting,
                // unlike the sender and receiver fields above.
                cmd.Parameters.Add("@notificationTypeID", System.Data.SqlDbType.Int).Value = Notification.notificationTypeID;
                cmd.Parameters.Add("@groupID", System.Data.SqlDbType.Int).Value = Notification.groupID;
                cmd.Parameters.Add("@countryID", System.Data.SqlDbType.Int).Value = Notification.countryID;
                cmd.Parameters.Add("@cityID", System.Data.SqlDbType.Int).Value = Notification.cityID;
                // A null title or notice is stored as an empty string; NVarChar without a size
                // takes its length from the value.
                cmd.Parameters.Add("@title", System.Data.SqlDbType.NVarChar).Value = Notification.title != null ? Notification.title : "";
                cmd.Parameters.Add("@notice", System.Data.SqlDbType.NVarChar).Value = Notification.notice != null ? Notification.notice : "";
                // A null group flag or read flag is written as false, so new rows do not get a
                // NULL in these columns.
                cmd.Parameters.Add("@isGroupNotice", System.Data.SqlDbType.Bit).Value = Notification.isGroupNotice != null ? Notification.isGroupNotice : false;
                cmd.Parameters.Add("@isSeller", System.Data.SqlDbType.Bit).Value = Notification.isSeller;
                cmd.Parameters.Add("@isRead", System.Data.SqlDbType.Bit).Value = Notification.isRead != null ? Notification.isRead : false;
                // scope_identity() returns a decimal value, which Convert.ToInt32 narrows to the
                // int ID below.
                var result = cmd.ExecuteScalar();
                // Writing the ID back lets the caller keep using the same entity as a reference to
                // the stored row.
                Notification.notificationID = Convert.ToInt32(result);
                // The return type allows null, but this path returns the converted identity
                // whenever the insert succeeds; a database error surfaces as an exception instead.
                return Convert.ToInt32(result);
            }
        }
        /// <summary>
        /// Marks one notification as read or unread and refreshes its dateModified. It returns true
        /// when a row was updated, and false when no row has that ID.
        /// </summary>
        public bool UpdateNotificationsStatus(int NotificationID,bool isRead, string connectionString)
        {
            string cmdText = @"Update [tblNotification] SET isRead = @isRead,[dateModified]= getdate() Where NotificationID = @NotificationID";
            using (SqlConnection sqlConnection = new SqlConnection(connectionString))
            {
                SqlCommand cmd = new SqlCommand(cmdText, sqlConnection);
                sqlConnection.Open();
                cmd.Parameters.Add("@NotificationID", System.Data.SqlDbType.Int).Value = NotificationID;
                cmd.Parameters.Add("@isRead", System.Data.SqlDbType.Bit).Value = isRead;
                
                // ExecuteNonQuery returns the number of affected rows, so an unmatched ID gives 0
                // and therefore false.
                return cmd.ExecuteNonQuery() > 0;
            }
        }
    }
}
