/// <summary>
/// Global event callback taking an integer event ID and an untyped argument object.
/// </summary>
public delegate void EventNotify(int iEventID, object args);
