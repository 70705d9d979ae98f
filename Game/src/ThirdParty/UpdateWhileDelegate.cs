namespace ThirdParty
{
    /// <summary>
    /// Predicate type taking a float elapsed time and returning a bool.
    /// </summary>
    public delegate bool UpdateWhileDelegate(float elapsedTime);
}
