namespace ThirdParty
{
    /// <summary>
    /// Parameterless predicate type returning a bool.
    /// </summary>
    public delegate bool WaitUntilDelegate();
}
