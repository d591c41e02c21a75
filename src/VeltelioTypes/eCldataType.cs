namespace VeltelioTypes
{
    /// <summary>
    /// Format of a CLDATA file.
    /// </summary>
    public enum eCldataType
    {
        APT,
        BINARY
    }
}
