#pragma warning disable 1591

/// <summary>
/// Event of an agent log record (Log.trigger, Log.cs); declared beside Log.cs in the global
/// namespace. No caller reads or sets a value of it.
/// </summary>
public enum eventType
{
}

#pragma warning restore 1591
