// Stand-in for Windows Identity Foundation's claims (Microsoft.IdentityModel.Claims): an identity holding
// claims, with no sign-in behind it.
using System.Collections.Generic;
using System.Security.Principal;

namespace Microsoft.IdentityModel.Claims
{
    public static class ClaimTypes
    {
        public const string NameIdentifier = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier";
    }

    public class Claim
    {
        public Claim(string claimType, string value)
        {
            ClaimType = claimType;
            Value = value;
        }

        public string ClaimType { get; }
        public string Value { get; }
    }

    public class ClaimsIdentity : IIdentity
    {
        public ClaimsIdentity(params Claim[] claims)
        {
            Claims = new List<Claim>(claims);
        }

        public List<Claim> Claims { get; }
        public string AuthenticationType => "Stub";
        public bool IsAuthenticated => true;
        /// <summary>
        /// Name is always null in this stub, unlike WIF's ClaimsIdentity, which gives the value of
        /// the identity's name claim.
        /// </summary>
        public string Name => null;
    }
}
