/*
 * Holds one notice with its sender and receiver, place and group, type and read state, plus a
 * TotalRecords count and a NoticeDateString beside the DateTime noticeDate. senderID, receiverID,
 * modifiedBy, isGroupNotice and isRead are nullable, so a missing value is null. The other ints
 * and bools read 0 or false when unset, and the DateTime fields read DateTime.MinValue.
 */
using System;

namespace Entity
{
    public class Notification
    {
        public string NoticeDateString { get; set; }
        public string ProfilePhoto { get; set; }
        public string Sender { get; set; }
        public int TotalRecords { get; set; }
        public string city { get; set; }
        public int cityID { get; set; }
        public string country { get; set; }
        public int countryID { get; set; }
        public DateTime dateCreated { get; set; }
        public DateTime dateModified { get; set; }
        public int groupID { get; set; }
        public string groupTitle { get; set; }
        public bool isActive { get; set; }
        public bool isDeleted { get; set; }
        public bool? isGroupNotice { get; set; }
        public bool? isRead { get; set; }
        public bool isSeller { get; set; }
        public string logo { get; set; }
        public int? modifiedBy { get; set; }
        public string notice { get; set; }
        public DateTime noticeDate { get; set; }
        public int notificationID { get; set; }
        public string notificationType { get; set; }
        public int notificationTypeID { get; set; }
        public int? receiverID { get; set; }
        public int? senderID { get; set; }
        public string title { get; set; }
    }
}
