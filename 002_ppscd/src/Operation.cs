namespace ppscd
{
    /// <summary>
    /// Reads a string setting of an element, as in x => x.ServerName, for Replacement.R
    /// </summary>
    /// <typeparam name="T">The type of the element</typeparam>
    /// <param name="t">The element</param>
    /// <returns>The value of the setting</returns>
    public delegate string Operation<T>(T t);
}
