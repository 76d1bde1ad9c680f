namespace ppscd.Configuration
{
    /// <summary>
    /// A configuration class that represents your ServerConfiguration configuration in your product
    /// configuration options file.
    /// </summary>
    public class ServerConfiguration : PropertyConfiguration
    {
    }
}
