/// <summary>
/// A shared slot that an event's target writes and the invoker reads right after the event.
/// </summary>
public static class OneMessage
{
    public static string value;
    public static object objValue;
}
