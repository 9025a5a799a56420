/*
 * Returns an identity's NameIdentifier claim with spaces, slashes, question marks and hash signs
 * removed.
 */
using System.Linq;
using System.Security.Principal;
using System.Text.RegularExpressions;
using Microsoft.IdentityModel.Claims;

namespace BLL
{
    public static class Helpers
    {
        public static string GetNameIdentifier(this IIdentity identity)
        {
            var claimsIdentity = identity as ClaimsIdentity;
            // An identity that is not claims-based gives an empty string.
            if (claimsIdentity == null)
                return string.Empty;
            var nameIdentifier = claimsIdentity.Claims.Where(c => c.ClaimType == ClaimTypes.NameIdentifier)
                .Select(c => c.Value).FirstOrDefault();
            // A claims identity without the claim gives NO_USER; for example "a b/c#1" becomes
            // "abc1".
            return nameIdentifier != null ? Regex.Replace(nameIdentifier, @"[\ /?#]", "") : "NO_USER";
        }
    }
}
