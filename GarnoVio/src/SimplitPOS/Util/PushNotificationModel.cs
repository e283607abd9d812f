/*
 * These classes are request bodies bound from JSON. The POST body carries the whole record, and
 * the PUT token body holds only the endpoint URL.
 */
using System.ComponentModel.DataAnnotations;

namespace GarnoVio.SimplitPOS.Util
{
    public class PushNotificationModel
    {
      public class PostPushNotification
      {
        public string user { get; set; }
        public string urlEndPoint { get; set; }
        public string deviceName { get; set; }
        public bool active { get; set; }
      }

      public class PutPushNotification
      {
        public string user { get; set; }
        public string deviceName { get; set; }
      }

      public class PutPushNotificationToken
      {
        public string urlEndPoint { get; set; }
      }
    }
}
