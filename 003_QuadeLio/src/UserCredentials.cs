namespace QuadeLio
{
    /// <summary>
    /// A single marker class representing the credentils that can be used when
    /// connecting to a LordaRex content repository. There many different types of 
    /// credentials from password based to private-key/certificate credentuals to
    /// public key infrastructure (pki) credentials.
    /// </summary>
    /// <version>	2.0, 08/25/2007
    /// </version>
    /// <since>		2.0
    /// </since>
    public interface UserCredentials
    {
        /// <returns> the username this credential object corresponds to. </returns>
        string UserName { get; }
        string ToHttpBasicAuth();
    }
}
