namespace OBTAVEL
{
    /// <summary>
    /// Keys of the values BufferManager keeps for the session.
    /// </summary>
    public enum BufferManagerVars
    {
        LastPlayedLevel
    }
}
