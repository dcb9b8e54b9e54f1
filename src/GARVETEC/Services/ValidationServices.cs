/*
 * Checks of what the user types.
 */
using System.Text.RegularExpressions;

namespace GARVETEC.Services
{
    public static class ValidationServices
    {
        static readonly Regex email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$");

        /// <summary>True for an address of the form name@domain.tld.</summary>
        public static bool EmailValidation(string address)
        {
            return address != null && email.IsMatch(address.Trim());
        }
    }
}
