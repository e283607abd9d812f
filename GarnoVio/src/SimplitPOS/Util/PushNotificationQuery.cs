/*
 * Holds SQL text for the push-notification tables, with values supplied as named parameters such
 * as @user.
 */
namespace GarnoVio.SimplitPOS.Util
{
    public static class PushNotificationQuery
    {
        public static string TranPostPushNotification { get => @"
          INSERT INTO [SimplitPushNotification]
            ([user], [urlEndPoint], [deviceName], [active])
          VALUES
            (@user, @urlEndPoint, @deviceName, @active)
        "; }

        public static string TranPostHistoricalNotification { get => @"
          INSERT INTO [SimplitHistoricalNotification]
            ([user], [title],[description],[type],[visible],[idSimplitPush]) 
          VALUES
            (@user, @title, @description, @type, @visible, @idSimplitPush);
          
          SELECT idSimplitHistoricalNotification
          FROM [SimplitHistoricalNotification]
          WHERE idSimplitPush = @idSimplitPush
          ORDER BY idSimplitHistoricalNotification DESC
          OFFSET 0 ROWS
          FETCH NEXT 1 ROW ONLY
        "; }

        public static string TranPutPushNotification { get => @"
          UPDATE [SimplitPushNotification] SET
            [user]      =  @user,
            [active]    =  @active
          WHERE 
            [deviceName] = @deviceName
        "; }
    }

}
