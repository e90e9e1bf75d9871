namespace Obvetix.Native.Core.Enums
{
    /// <summary>
    /// Describes a user's authentication status.
    /// https://developer.apple.com/documentation/authenticationservices/asauthorizationappleidprovider/credentialstate
    /// </summary>
    public enum AppleSignInCredentialState
    {
        /// <summary>
        /// The credential is valid and the user is authenticated. You can enable authenticated-only features.
        /// </summary>
        Authorized,

        /// <summary>
        /// The user has revoked access using Apple's "Apps Using Your Apple ID" settings.
        /// </summary>
        Revoked,

        /// <summary>
        /// No credential was found, the user has not signed in yet. Show your sign-in flow.
        /// </summary>
        NotFound,

        /// <summary>
        /// An unknown credential state was detected. Ask the user to sign in again.
        /// </summary>
        Unknown
    }
}
