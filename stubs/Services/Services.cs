// Stand-ins for the outside services: cPlayfabServer (sign-in backend: never signs in, PlayfabID
// stays empty), ElastecServer (crash reporting: LogException logs "ElastecServer: <exception>" as
// an error), cGameNotificationHandler and cNotifications (push service: Open registers nothing).
using System;
using UnityEngine;

public class cPlayfabServer : Singleton<cPlayfabServer>
{
    public string PlayfabID
    {
        get { return string.Empty; }
    }

    public void Open()
    {
    }
}

public class ElastecServer : Singleton<ElastecServer>
{
    public void LogException(Exception exception)
    {
        Debug.LogError("ElastecServer: " + exception);
    }
}

public class cGameNotificationHandler : Singleton<cGameNotificationHandler>
{
    public void Open()
    {
    }
}

public class cNotifications : Singleton<cNotifications>
{
    public void Open()
    {
    }
}
