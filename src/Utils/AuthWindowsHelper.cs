/*
 * Looks up and authenticates accounts against an Active Directory domain through
 * System.DirectoryServices.AccountManagement, mapping each UserPrincipal onto an AuthWindowsUser
 * model. Each method opens its own PrincipalContext for the given domain name and disposes it
 * before returning. Failures are never thrown to the caller: they are written to the console, and
 * the method returns null, false or the users gathered so far.
 */
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using Service.Core.Models;

namespace Service.Utils
{
    public static class AuthWindowsHelper
    {
        /// <summary>
        /// Finds the account by sAMAccountName, then checks the password with ValidateCredentials.
        /// It returns null when the account is missing, the password is wrong or any exception
        /// occurs, so callers cannot tell these cases apart.
        /// </summary>
        public static AuthWindowsUser? GetUser(string userName, string password, string cfgDomainName)
        {
            try
            {
                using (var context = new PrincipalContext(ContextType.Domain, cfgDomainName))
                {
                    using UserPrincipal? user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, userName);

                    System.Console.WriteLine(user);
                    if (user != null && context.ValidateCredentials(userName, password))
                    {
                        return new AuthWindowsUser(isActive: user.Enabled,
                                                   lastLogon: user.LastLogon,
                                                   displayName: user.DisplayName,
                                                   givenName: user.GivenName,
                                                   middleName: user.MiddleName,
                                                   surname: user.Surname,
                                                   samAccountName: user.SamAccountName,
                                                   userPrincipalName: user.UserPrincipalName,
                                                   email: user.EmailAddress,
                                                   windowsGuid: user.Guid);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("[AuthWindowsHelper] Error validating user password: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Uses an empty UserPrincipal as a query-by-example filter, so the search returns user
        /// objects in the domain.
        /// </summary>
        public static List<AuthWindowsUser> GetAllUsers(string cfgDomainName)
        {
            List<AuthWindowsUser> users = [];
            try
            {
                using var context = new PrincipalContext(ContextType.Domain, cfgDomainName);
                using var searcher = new PrincipalSearcher(new UserPrincipal(context));
                foreach (var item in searcher.FindAll())
                {
                    // Results that are not UserPrincipal instances are skipped.
                    if (item is UserPrincipal user)
                        users.Add(new AuthWindowsUser(isActive: user.Enabled,
                                                    lastLogon: user.LastLogon,
                                                    displayName: user.DisplayName,
                                                    givenName: user.GivenName,
                                                    middleName: user.MiddleName,
                                                    surname: user.Surname,
                                                    samAccountName: user.SamAccountName,
                                                    userPrincipalName: user.UserPrincipalName,
                                                    email: user.EmailAddress,
                                                    windowsGuid: user.Guid));
                }
                }
            catch (Exception ex)
            {
                // An exception partway through the search returns the users added before the
                // failure, not an empty list.
                System.Console.WriteLine("[AuthWindowsHelper] Error GetAllUsers: " + ex.Message);
            }

            return users;
        }

        /// <summary>
        /// Returns false both for an unknown account and for any lookup or bind failure.
        /// </summary>
        public static bool ValidateUserPassword(string userName, string password, string cfgDomainName)
        {
            try
            {
                using var context = new PrincipalContext(ContextType.Domain, cfgDomainName);
                using var user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, userName);

                if (user != null)
                {
                    return context.ValidateCredentials(userName, password);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("[AuthWindowsHelper] Error validating user password: " + ex.Message);
            }
            return false;
        }
    }
}
