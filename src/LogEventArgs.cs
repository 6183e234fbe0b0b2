/*
 * Carries one log string as event data; ToString returns it unchanged, including null.
 */
using System;

public class LogEventArgs : EventArgs
{
    public LogEventArgs(string message)
    {
        Message = message;
    }

    public LogEventArgs()
    {
    }

    public string Message { get; private set; }

    public override string ToString()
    {
        return Message;
    }
}
